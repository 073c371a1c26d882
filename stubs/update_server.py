#!/usr/bin/env python3
"""Stand-in for the update servers that Updater.cs names, which cannot be reached here.

It serves the files of a folder by the request's path, whatever host name the request names,
so the program reaches it as its HTTP proxy: http_proxy=http://127.0.0.1:PORT.

Usage: python3 stubs/update_server.py FOLDER [PORT]
"""
import functools
import http.server
import sys
import urllib.parse


class Handler(http.server.SimpleHTTPRequestHandler):
    def translate_path(self, path):
        # A request through a proxy names the whole address; only its path picks the file.
        return super().translate_path(urllib.parse.urlsplit(path).path)


if __name__ == "__main__":
    folder = sys.argv[1]
    port = int(sys.argv[2]) if len(sys.argv) > 2 else 8080
    server = http.server.ThreadingHTTPServer(("127.0.0.1", port), functools.partial(Handler, directory=folder))
    print("serving %s on 127.0.0.1:%d" % (folder, port), flush=True)
    server.serve_forever()

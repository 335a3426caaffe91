#!/usr/bin/env python3
"""Stand-in for the web search service that ScanV2.AddLinkGoogle asks (the Custom Search JSON API).
Serves a folder of pages on a loopback address and answers GET /customsearch/v1?q=&cx=&key= with
{"items": [{"link": ...}]}: one item for each page of the folder whose text holds every word of q
(any case), linking to that page on this server; no "items" when nothing matches; status 400 with
a JSON error when q, cx or key is missing. Other paths are served as files from the folder.
Usage: python3 search_service.py FOLDER [ADDRESS] [PORT]   (default 127.0.0.1 80)"""
import functools, json, os, sys
from http.server import SimpleHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs, urlsplit


class SearchHandler(SimpleHTTPRequestHandler):
    def do_GET(self):
        url = urlsplit(self.path)
        if url.path != "/customsearch/v1":
            return super().do_GET()
        query = parse_qs(url.query)
        missing = [name for name in ("q", "cx", "key") if not query.get(name, [""])[0].strip()]
        if missing:
            return self.answer(400, {"error": {"code": 400, "message": "Required parameter: " + ", ".join(missing)}})
        words = query["q"][0].lower().split()
        items = []
        for root, folders, files in os.walk(self.directory):
            folders.sort()
            for name in sorted(files):
                path = os.path.join(root, name)
                with open(path, encoding="utf-8", errors="replace") as page:
                    text = page.read().lower()
                if all(word in text for word in words):
                    link = os.path.relpath(path, self.directory).replace(os.sep, "/")
                    items.append({"link": "http://%s/%s" % (self.headers["Host"], link)})
        self.answer(200, {"items": items} if items else {"kind": "customsearch#search"})

    def answer(self, status, body):
        data = json.dumps(body).encode()
        self.send_response(status)
        self.send_header("Content-Type", "application/json; charset=UTF-8")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)


if __name__ == "__main__":
    folder = os.path.abspath(sys.argv[1])
    address = sys.argv[2] if len(sys.argv) > 2 else "127.0.0.1"
    port = int(sys.argv[3]) if len(sys.argv) > 3 else 80
    handler = functools.partial(SearchHandler, directory=folder)
    ThreadingHTTPServer((address, port), handler).serve_forever()

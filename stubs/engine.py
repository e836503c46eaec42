#!/usr/bin/env python3
"""Stand-in for the web search engine that googlescan asks (a server that can't be had here).

It is an HTTP proxy on 127.0.0.1: run the program with http_proxy=http://127.0.0.1:PORT and its
requests to http://www.google.com/search?...&q=QUERY[&start=N] come here. It searches corpus.txt
beside it (one page a line: address, title, text, split by tabs): a page is a hit when every word
of the query, and every "quoted phrase" as written, is in its title or text, case-insensitive.
It answers up to 10 hits from start in the markup the program parses; any other address is 404.
Usage: engine.py PORT
"""
import html
import re
import sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from os.path import dirname, join
from urllib.parse import parse_qs, urlsplit

with open(join(dirname(__file__), "corpus.txt"), encoding="utf-8") as f:
    PAGES = [line.rstrip("\n").split("\t") for line in f if line.strip()]


def search(query):
    phrases = [p.lower() for p in re.findall(r'"([^"]*)"', query) if p.strip()]
    words = re.sub(r'"[^"]*"', " ", query).lower().replace("+", " ").split()
    hits = []
    for address, title, text in PAGES:
        body = (title + " " + text).lower()
        if all(p in body for p in phrases + words):
            hits.append((address, title, text))
    return hits


class Engine(BaseHTTPRequestHandler):
    def do_GET(self):
        url = urlsplit(self.path)
        if url.hostname != "www.google.com" or url.path != "/search":
            self.send_error(404)
            return
        args = parse_qs(url.query)
        hits = search(args.get("q", [""])[0])
        start = int(args.get("start", ["0"])[0])
        out = ["\n<html><body>"]
        if start < len(hits):
            out.append("<p>Results %d - %d of about <b>%s</b></p>"
                       % (start + 1, min(start + 10, len(hits)), format(len(hits), ",")))
            for address, title, text in hits[start:start + 10]:
                out.append('<p class=g><a href="%s">%s</a><br>%s <a href="%s">Similar pages</a></p>'
                           % (address, html.escape(title), html.escape(text), address))
        else:
            out.append("<p>No results.</p>")
        out.append("</body></html>\n")
        body = "\n".join(out).encode("utf-8")
        self.send_response(200)
        self.send_header("Content-Type", "text/html; charset=utf-8")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def log_message(self, fmt, *args):
        sys.stderr.write("engine: " + fmt % args + "\n")


if __name__ == "__main__":
    ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1])), Engine).serve_forever()

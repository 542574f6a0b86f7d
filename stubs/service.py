#!/usr/bin/env python3
"""Stand-in for the program's local service and for the outside hosts it reaches.

One HTTP server on 127.0.0.1:8090 (SelfMini.PORT). A request with a path is for the
local service; one with a whole address comes through the proxy setting (http_proxy)
and goes to the host it names:
  local service   /SyncGetter/clear empties the processed links, /SyncGetter/getItemsCount
                  counts them; anything else (the closing notice) is only logged.
  collector.example      /upload takes the ids of a body such as "ids"=1,2,3 into the
                         processed links.
  h5.m.taobao.com        /awp/core/detail.htm?id=N answers the item's details from
                         catalogue.json beside this file (its "services", when it lists
                         them), and a failure for an id it lacks.
Every request is logged as a line "METHOD host path" on standard output.
"""
import json
import os
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs, urlsplit

PORT = 8090
with open(os.path.join(os.path.dirname(os.path.abspath(__file__)), "catalogue.json"), encoding="utf-8") as f:
    CATALOGUE = json.load(f)
processed = set()


def detail(item_id):
    item = CATALOGUE.get(item_id)
    if item is None:
        return {"ret": ["FAIL_SYS_ITEM_NOT_FOUND::no such item"]}
    stack = {
        "GROUP_KEY": {"item": {"favcount": item["favcount"]}},
        "consumerProtection": {"services": item["services"] if "services" in item else [
            {"text": "交易成功", "data": [{"rawSoldTotalCount": item["soldTotal"]}]}]},
    }
    return {"ret": ["SUCCESS::ok"], "data": {
        "apiStack": [{"value": json.dumps(stack, ensure_ascii=False)}],
        "seller": {"nick": item["nick"], "shopIndustry": [{}, {"NAME_KEY": item["school"]}]},
    }}


class Handler(BaseHTTPRequestHandler):
    def answer(self, body):
        data = (body if isinstance(body, str) else json.dumps(body, ensure_ascii=False)).encode("utf-8")
        self.send_response(200)
        self.send_header("Content-Type", "text/plain; charset=utf-8")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def route(self, body):
        url = urlsplit(self.path)
        host = url.hostname or "127.0.0.1"
        print(self.command, host, url.path, flush=True)
        if host == "collector.example" and url.path == "/upload":
            ids = body.split("=", 1)[-1]
            processed.update(i for i in ids.split(",") if i)
            return self.answer("ok")
        if host == "h5.m.taobao.com" and url.path == "/awp/core/detail.htm":
            return self.answer(detail(parse_qs(url.query).get("id", [""])[0]))
        if host not in ("127.0.0.1", "localhost"):
            return self.send_error(404)
        if url.path == "/SyncGetter/clear":
            processed.clear()
        elif url.path == "/SyncGetter/getItemsCount":
            return self.answer(str(len(processed)))
        self.answer("ok")

    def do_GET(self):
        self.route("")

    def do_POST(self):
        length = int(self.headers.get("Content-Length") or 0)
        self.route(self.rfile.read(length).decode("utf-8"))

    def log_message(self, *args):
        pass


if __name__ == "__main__":
    ThreadingHTTPServer(("127.0.0.1", PORT), Handler).serve_forever()

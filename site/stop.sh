#!/bin/bash
# Stops the site that start.sh started with this work folder.
WORK=${1:?usage: stop.sh <work folder>}
nginx -c "$WORK/nginx.conf" -s stop
kill "$(cat "$WORK/fastcgi.pid")"

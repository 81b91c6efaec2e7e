#!/bin/bash
# Starts the BraroZa site on 127.0.0.1:$PORT (default 8080): Debian's Mono FastCGI server behind
# nginx. The stand-ins' state is a copy of stubs/ in a work folder, unless SCOM_STANDIN and
# TASKS_STANDIN are already set. Stop it with: site/stop.sh <work folder>.
set -e
ROOT=$(cd "$(dirname "$0")/.." && pwd)
PORT=${PORT:-8080}
FCGIPORT=${FCGIPORT:-$((PORT + 1000))}
WORK=${BRAROZA_WORK:-$(mktemp -d)}
mkdir -p "$WORK"
if [ -z "$SCOM_STANDIN" ] || [ -z "$TASKS_STANDIN" ]; then
    cp "$ROOT"/stubs/*.xml "$WORK"/
    export SCOM_STANDIN="$WORK/scom-state.xml" TASKS_STANDIN="$WORK/tasks"
fi
export MONO_EVENTLOG_TYPE="local:$WORK/eventlog" MONO_IOMAP=all
sed -e "s#@WORK@#$WORK#g; s#@SITE@#$ROOT/BraroZa#g; s#@PORT@#$PORT#g; s#@FCGIPORT@#$FCGIPORT#g" "$ROOT/site/nginx.conf" > "$WORK/nginx.conf"
fastcgi-mono-server4 /applications=/:"$ROOT/BraroZa" /socket=tcp:127.0.0.1:$FCGIPORT > "$WORK/fastcgi.log" 2>&1 &
echo $! > "$WORK/fastcgi.pid"
nginx -c "$WORK/nginx.conf"
echo "BraroZa site: http://127.0.0.1:$PORT/"
echo "SCOM state: $SCOM_STANDIN"
echo "Tasks: $TASKS_STANDIN"
echo "Event log: $WORK/eventlog"
echo "Stop: $ROOT/site/stop.sh $WORK"

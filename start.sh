#!/bin/sh
# npm start: serves src/ at http://127.0.0.1:8080/ in the foreground until stopped.
fastcgi-mono-server4 /applications=/:"$PWD/src" /socket=tcp:127.0.0.1:9000 &
trap 'kill $! 2>/dev/null' EXIT
trap 'exit 1' INT TERM
nginx -p "$PWD" -c nginx.conf

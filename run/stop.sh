#!/usr/bin/env bash
# Stops what run/start.sh started: nginx and fastcgi-mono-server4 (by the process ids they left in $VIS_RUN_DIR).
RUN="${VIS_RUN_DIR:-/tmp/galdavio}"
for name in nginx fastcgi; do
    if [ -f "$RUN/$name.pid" ]; then
        kill "$(cat "$RUN/$name.pid")" 2>/dev/null || true
        rm -f "$RUN/$name.pid"
    fi
done

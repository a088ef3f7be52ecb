#!/usr/bin/env bash
# Builds GaldaVio and starts it on 127.0.0.1: nginx on port $VIS_PORT (default 8080) in front of fastcgi-mono-server4
# on 127.0.0.1:$VIS_FASTCGI_PORT (default 9000). The station stand-in runs in-process (bin/EsfStation.dll, Station.xml).
# Runtime files (pid files, logs, nginx temp) go to $VIS_RUN_DIR (default /tmp/galdavio); the application's own
# files (database, log) go to App_Data of the web root, which git ignores. Stop with run/stop.sh.
set -euo pipefail
ROOT="$(cd "$(dirname "$0")/.." && pwd)"
WEB="$ROOT/001_GaldaVio/src/remote/SeltetecVis/VisServerWebApp"
PORT="${VIS_PORT:-8080}"
FASTCGI_PORT="${VIS_FASTCGI_PORT:-9000}"
RUN="${VIS_RUN_DIR:-/tmp/galdavio}"
mkdir -p "$RUN"

dotnet build "$ROOT/GaldaVio.csproj" -nologo -v q

# The installation directory the application copies its database script and menu from (registry value InstallDir).
REG=/etc/mono/registry/LocalMachine/software/welletra/facilitypilot/visserver
mkdir -p "$REG"
cat > "$REG/values.xml" <<XML
<values>
<value name="InstallDir" type="string">$ROOT/install</value>
</values>
XML

# The application reads its paths (the project folder) relative to the web root.
cd "$WEB"
nohup fastcgi-mono-server4 /applications=/:"$WEB" /socket=tcp:127.0.0.1:"$FASTCGI_PORT" \
    /logfile="$RUN/fastcgi.log" /loglevels=Standard > "$RUN/fastcgi.out" 2>&1 &
echo $! > "$RUN/fastcgi.pid"

sed -e "s|@RUN@|$RUN|g" -e "s|@WEB@|$WEB|g" -e "s|@PORT@|$PORT|g" -e "s|@FASTCGI_PORT@|$FASTCGI_PORT|g" \
    "$ROOT/run/nginx.conf.template" > "$RUN/nginx.conf"
nginx -c "$RUN/nginx.conf" -p "$RUN" -g "daemon on;"

# The first request compiles the web root and runs Application_Start.
for i in $(seq 1 60); do
    if curl -s -f -X POST -H "Content-Type: application/json" -d "{}" \
            "http://127.0.0.1:$PORT/VisServer.asmx/Heartbeat" > /dev/null; then
        echo "GaldaVio VisServer: http://127.0.0.1:$PORT/ (stop: run/stop.sh)"
        exit 0
    fi
    sleep 1
done
echo "GaldaVio VisServer did not answer; see $RUN and $WEB/App_Data/logs" >&2
exit 1

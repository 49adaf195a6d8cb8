#!/usr/bin/env bash
# Starts the REST stand-in on 127.0.0.1 (port $PORT, 5080 by default) and the app on the device
# stand-in, pointed at it. Then type the launcher's commands, one a line (README).
set -e
cd "$(dirname "$0")"
PORT=${PORT:-5080}
dotnet build LorvaVel.slnx -v q -nologo >&2
dotnet stubs/RestService/bin/Debug/net10.0/RestService.dll "$PORT" >/dev/null &
trap 'kill $!' EXIT
until (exec 3<>/dev/tcp/127.0.0.1/"$PORT") 2>/dev/null; do sleep 0.2; done
LORVAVEL_BASEURL=http://127.0.0.1:$PORT/ dotnet stubs/Launcher/bin/Debug/net10.0/Launcher.dll

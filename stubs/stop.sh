#!/usr/bin/env bash
# Ends the ALLPS stand-in that stubs/start.sh started.
pid="$(dirname "$0")/allps/bin/allps.pid"
[ -f "$pid" ] && kill "$(cat "$pid")" 2>/dev/null; rm -f "$pid"; exit 0

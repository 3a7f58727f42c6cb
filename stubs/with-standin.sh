#!/usr/bin/env bash
# Starts SQL Server's stand-in (stubs/SqlServerStandIn) on a fresh database, at the port of src/MSRPBaseConfig.ini,
# runs the command given, then stops the stand-in. Exits with the command's status.
set -euo pipefail
root=$(cd "$(dirname "$0")/.." && pwd)
out="$root/stubs/SqlServerStandIn/bin/standin"
dotnet build "$root/stubs/SqlServerStandIn" -nologo -v q -o "$out"
work=$(mktemp -d)
dotnet "$out/SqlServerStandIn.dll" "$root/src/MSRPBaseConfig.ini" "$root/src/Schema.sql" "$work/oims.db" > "$work/standin.log" 2>&1 &
pid=$!
trap 'kill $pid 2>/dev/null; rm -rf "$work"' EXIT
for _ in $(seq 100); do
    grep -q listening "$work/standin.log" && break
    kill -0 $pid 2>/dev/null || { cat "$work/standin.log"; exit 1; }
    sleep 0.2
done
cat "$work/standin.log"
"$@"

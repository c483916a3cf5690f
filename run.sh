#!/usr/bin/env bash
# Builds the game and starts it from its output folder, with the score server stand-in on
# 127.0.0.1 (http_proxy points the game's web requests at it). Without a display it starts Xvfb;
# without a sound card it gives OpenAL its null output.
set -euo pipefail
cd "$(dirname "$0")"
dotnet tool restore >/dev/null
dotnet build -c Release HydraulicEmpire.sln -nologo -v q
pids=()
trap 'kill ${pids[@]+"${pids[@]}"} 2>/dev/null || true' EXIT INT TERM
if [ -z "${DISPLAY:-}" ]; then
  Xvfb :77 -screen 0 1920x1080x24 >/dev/null 2>&1 & pids+=($!)
  export DISPLAY=:77
  sleep 1
fi
[ -d /dev/snd ] || export ALSOFT_DRIVERS=null
data="${XDG_DATA_HOME:-$HOME/.local/share}/HydraulicEmpire"
mkdir -p "$data"
dotnet stubs/ScoreServer/bin/Release/net10.0/ScoreServer.dll --port 8477 --data "$data/scores.xml" >>"$data/scoreserver.log" 2>&1 & pids+=($!)
export http_proxy=http://127.0.0.1:8477
cd 001_HydraulicEmpire/bin/Release/net10.0
dotnet HydraulicEmpire.dll

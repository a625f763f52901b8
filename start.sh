#!/usr/bin/env bash
# Builds, starts the game server stand-in where the settings (ClientPref.json) point, then the player;
# standard input goes to the player (show, click PATH, type PATH TEXT, wait N, quit). The server stops with it.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build stubs/GameServer -nologo -v q >&2
dotnet build stubs/Player -nologo -v q >&2
pref=src/Assets/Resources/ClientPref.json
setting() { sed -n "s/.*\"$1\": *\"\{0,1\}\([^\",]*\).*/\1/p" "$pref"; }
http_port=$(setting ServerListUrl | sed -n 's|.*:\([0-9]*\)/.*|\1|p')
mono stubs/GameServer/bin/Debug/net48/GameServer.exe "$(setting ServerPort)" "$(setting ClientVersion)" src/Assets/StreamingAssets "$http_port" >&2 &
server=$!
trap 'kill $server 2>/dev/null' EXIT
sleep 1
mono stubs/Player/bin/Debug/net48/Player.exe "$@"

#!/usr/bin/env bash
# Starts the server stand-in (stubs/server/ on 127.0.0.1:8000) and the app on the phone host;
# Ctrl+C stops both. APP_DATA_DIRECTORY sets the app's data folder.
cd "$(dirname "$0")/.."
python3 -m http.server 8000 --bind 127.0.0.1 --directory stubs/server >/dev/null 2>&1 &
trap 'kill $!' EXIT
QUATETIA_SERVER=http://127.0.0.1:8000/ dotnet run --project example

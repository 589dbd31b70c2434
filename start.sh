#!/usr/bin/env bash
# Starts the shop on 127.0.0.1: builds it, makes the database from Install/MeltaRo.sql when there is
# none, starts the mail sink (stubs/smtp), the FastCGI server and nginx, and prints the address.
# PORT (default 80, where the shop fetches its own pages when it writes static ones) is the
# shop's; FastCGI takes PORT+1. Logs and mail go to quasalin/run/.
set -e
cd "$(dirname "$0")"
port=${PORT:-80}
site=$PWD/quasalin/src
run=$PWD/quasalin/run
./build.sh
mkdir -p "$run/tmp" "$site/App_Data" "$site/cache" "$site"/{articles,bulletin,categories,helps,products} "$site"/upload/{uploadfiles,flashAD,relatedImgs} "$site/db"
# the code names the upload folder both upload/ and Upload/
ln -sfn upload "$site/Upload"
[ -f "$site/App_Data/quasalin.db" ] || sqlite3 "$site/App_Data/quasalin.db" < "$site/Install/MeltaRo.sql"
trap 'kill $(jobs -p) 2>/dev/null' EXIT TERM INT
python3 stubs/smtp/smtp_sink.py 25 "$run/mail" &
MONO_IOMAP=all fastcgi-mono-server4 /applications=/:"$site" /socket=tcp:127.0.0.1:$((port + 1)) > "$run/fastcgi.log" 2>&1 &
sed "s|@PORT@|$port|; s|@FCGI@|$((port + 1))|; s|@SITE@|$site|; s|@RUN@|$run|g; s|@USER@|$(id -un)|" quasalin/host/nginx.conf > "$run/nginx.conf"
nginx -c "$run/nginx.conf" &
echo "The shop is at http://127.0.0.1:$port/"
wait

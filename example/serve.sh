#!/usr/bin/env bash
# Builds the library into example/bin and serves the example site on http://127.0.0.1:PORT/
# (default 8080): fastcgi-mono-server4 on PORT+1 behind nginx. Stops both when it ends.
set -e
port=${1:-8080}
here=$(cd "$(dirname "$0")" && pwd)
dotnet build "$here/../src/Telerik.Versioning.csproj" -c Release -o "$here/bin" -nologo -v q
run=$(mktemp -d)
trap 'kill $(jobs -p) 2>/dev/null; wait; rm -rf "$run"' EXIT
trap 'exit 0' INT TERM
cat > "$run/nginx.conf" <<CONF
daemon off;
pid $run/nginx.pid;
error_log $run/error.log;
events {}
http {
    access_log off;
    client_body_temp_path $run/body;
    proxy_temp_path $run/proxy;
    fastcgi_temp_path $run/fastcgi;
    uwsgi_temp_path $run/uwsgi;
    scgi_temp_path $run/scgi;
    server {
        listen 127.0.0.1:$port;
        root $here;
        index Default.aspx;
        location / {
            include /etc/nginx/fastcgi_params;
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_param PATH_INFO "";
            fastcgi_pass 127.0.0.1:$((port + 1));
        }
    }
}
CONF
fastcgi-mono-server4 /applications=/:"$here" /socket=tcp:127.0.0.1:$((port + 1)) &
nginx -p "$run" -c "$run/nginx.conf" &
echo "Serving http://127.0.0.1:$port/ (Ctrl+C stops it)"
wait

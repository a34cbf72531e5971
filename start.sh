#!/bin/bash
cd "$(dirname "$0")/src/Epicurious" || exit 1
run=$(mktemp -d)
[ -f App_Data/epicurious.db ] || sqlite3 App_Data/epicurious.db < App_Data/schema.sql
cat > $run/nginx.conf <<END
daemon off; user $(id -un); pid $run/pid; error_log $run/error.log;
events {}
http {
  access_log off; client_body_temp_path $run; fastcgi_temp_path $run;
  server {
    listen 127.0.0.1:${1:-8080}; root $PWD;
    location ~* ^/(bin|obj|app_data)/ { return 404; }
    location / {
      include /etc/nginx/fastcgi_params;
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_param PATH_INFO "";
      fastcgi_pass unix:$run/sock;
    }
  }
}
END
fastcgi-mono-server4 /applications=/:$PWD /socket=unix:$run/sock &
nginx -c $run/nginx.conf &
trap 'kill $(jobs -p); rm -rf $run' EXIT
wait

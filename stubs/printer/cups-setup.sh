#!/bin/bash
# Stand-in for the printer (to print the count): a private CUPS scheduler with one queue, TOFILE,
# whose backend writes each job to a file instead of paper.
# Needs: apt-get install --no-install-recommends cups-daemon cups-client
# Usage: source stubs/printer/cups-setup.sh BASE
#   starts cupsd on the socket BASE/cups.sock, makes TOFILE the default printer, exports CUPS_SERVER
#   (where the program's printing goes) and CUPSD_PID; each job lands as PostScript in BASE/out/job-<id>.ps.
# Stop it with: kill "$CUPSD_PID"
set -e
BASE=${1:?base dir}
mkdir -p "$BASE"/{etc/ppd,run,cache,spool,tmp,log,out,serverbin/backend}
chmod 777 "$BASE/out"
cat > "$BASE/etc/cupsd.conf" <<X
Listen $BASE/cups.sock
LogLevel warn
WebInterface No
Browsing Off
DefaultAuthType None
<Location />
  Order allow,deny
  Allow all
</Location>
<Location /admin>
  Order allow,deny
  Allow all
</Location>
<Policy default>
  <Limit All>
    Order deny,allow
  </Limit>
</Policy>
X
cat > "$BASE/etc/cups-files.conf" <<X
ServerRoot $BASE/etc
StateDir $BASE/run
CacheDir $BASE/cache
RequestRoot $BASE/spool
TempDir $BASE/tmp
ErrorLog $BASE/log/error_log
AccessLog $BASE/log/access_log
PageLog $BASE/log/page_log
Printcap $BASE/run/printcap
ServerBin $BASE/serverbin
SystemGroup root
X
ln -sfn /usr/lib/cups/daemon "$BASE/serverbin/daemon"
ln -sfn /usr/lib/cups/notifier "$BASE/serverbin/notifier"
cat > "$BASE/serverbin/backend/tofile" <<X
#!/bin/sh
if [ \$# -eq 0 ]; then echo 'direct tofile "Unknown" "Write jobs to files"'; exit 0; fi
out=$BASE/out/job-\$1.ps
if [ -n "\$6" ]; then cat "\$6" > "\$out"; else cat > "\$out"; fi
chmod 644 "\$out"
exit 0
X
chmod 0700 "$BASE/serverbin/backend/tofile"   # 0700 + root-owned: CUPS runs it as root
cupsd -f -c "$BASE/etc/cupsd.conf" -s "$BASE/etc/cups-files.conf" > "$BASE/log/cupsd.out" 2>&1 &
export CUPSD_PID=$!
export CUPS_SERVER="$BASE/cups.sock"
for i in $(seq 1 50); do [ -S "$BASE/cups.sock" ] && break; sleep 0.1; done
lpadmin -p TOFILE -E -v tofile:/ -m raw 2>/dev/null   # "raw queues are deprecated" warning suppressed
lpadmin -d TOFILE
set +e

# Stand-in for the local SQL Server: the report's TDS 7.4 and MARS on 127.0.0.1:1433, each batch run
# by SQLite on stubs/<database>.sql. It takes the SSPI token as given; the client's Kerberos is real.
import socket, sqlite3, threading
from struct import pack, unpack

def bv(s): return bytes([len(s)]) + s.encode('utf-16le')
def done(status, n=0): return pack('<BHHQ', 0xFD, status, 0xC1, n)

def result(db, sql):
    try:
        c = db.execute(sql)
        rows = c.fetchall()
    except sqlite3.Error as e:
        m = str(e).encode('utf-16le')
        b = pack('<iBBH', 50000, 1, 16, len(m) // 2) + m + bv('stub') + bv('') + bytes(4)
        return pack('<BH', 0xAA, len(b)) + b + done(2)
    ints = [all(type(r[i]) is int for r in rows if r[i] is not None) for i in range(len(c.description))]
    o = pack('<BH', 0x81, len(ints))
    for d, i in zip(c.description, ints):
        o += pack('<IH', 0, 1) + (b'\x26\x04' if i else b'\xe7\x40\x1f\x09\x04\xd0\x00\x34') + bv(d[0])
    for r in rows:
        o += b'\xd1'
        for v, i in zip(r, ints):
            if v is None: o += b'\0' if i else b'\xff\xff'
            elif i: o += pack('<Bi', 4, v)
            else: s = str(v).encode('utf-16le'); o += pack('<H', len(s)) + s
    return o + done(0x10, len(rows))

def serve(s):
    f, db, seq = s.makefile('rb'), None, {}
    def send(p, sid=None, wndw=0):
        for k in range(0, len(p), 7992):
            c = p[k:k + 7992]
            t = pack('>BBHHBB', 4, k + 7992 >= len(p), len(c) + 8, 0, 1, 0) + c
            if sid is not None:
                seq[sid] = seq.get(sid, 0) + 1
                t = pack('<BBHIII', 0x53, 8, sid, len(t) + 16, seq[sid], wndw) + t
            s.sendall(t)
    while h := f.read(8):
        if h[0] == 0x53:  # MARS (SMP) header; a DATA message carries one TDS packet
            h += f.read(8)
            sid, n, sn = unpack('<HII', h[2:12])
            p = f.read(n - 16)
            if h[1] & 8 and p[0] == 1:
                send(result(db, p[8 + unpack('<I', p[8:12])[0]:].decode('utf-16le')), sid, sn + 4)
            continue
        p = f.read(unpack('>H', h[2:4])[0] - 8)
        if h[0] == 0x12:  # PRELOGIN: no encryption, MARS on
            send(bytes.fromhex('000010000601001600010400170001ff0f00000000000201'))
        elif h[0] == 0x10:  # LOGIN7: load the database it names
            o, n = unpack('<HH', p[68:72])
            db = sqlite3.connect(':memory:')
            db.executescript(open(p[o:o + 2 * n].decode('utf-16le') + '.sql').read())
            b = b'\x01\x74\x00\x00\x04' + bv('stub') + bytes(4)
            send(pack('<BH', 0xAD, len(b)) + b + done(0))
    s.close()

srv = socket.create_server(('127.0.0.1', 1433))
while True:
    threading.Thread(target=serve, args=(srv.accept()[0],)).start()

/*
 * Stand-in for the base station (a device) and the handhelds behind it.
 * It makes a pseudo-terminal and links it under a serial port name (default /dev/ttyUSB0),
 * answers SCANER's open, close and system-number codes as the base station does, and sends
 * handheld frames that it builds from lines typed on its standard input, printing each
 * answer it gets back, decoded.
 *
 *   basestation [port-name]
 *   order <order-no> <table> <dish>[*qty] ...   an order (data frame, command 1)
 *   badsum <order-no> <table> <dish>[*qty] ...  the same with a wrong checksum
 *   resend                                      the last frame again (same serial number)
 *   cmd <code> <order-no> [p3 [p4 [p5 [p6]]]] [sep=N]   a command (command 3, codes 176-191)
 *   query <code> <order-no> [p3 [p4]]           a query (command 4, codes 192-198), then its packets
 *   download dishes|base|detail                 a download (command 2), record by record;
 *                                               the file received is saved as received-<what>.DLF
 *   channel <n>                                 the handheld's channel (default 1)
 *   quit
 */
#define _GNU_SOURCE
#include <errno.h>
#include <fcntl.h>
#include <poll.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <termios.h>
#include <unistd.h>

static int master = -1;
static int channel = 1;
static unsigned serial = 0;
static unsigned sysno = 1;
static unsigned char last[512];
static int lastlen;
static const char *linkname;

static void hexdump(const char *what, const unsigned char *b, int n)
{
    printf("%s %d:", what, n);
    for (int i = 0; i < n; i++) printf(" %02X", b[i]);
    printf("\n");
}

/* checksum: the sum of bytes 2..numoff-1, high byte then low byte, at numoff */
static int finish(unsigned char *f, int numoff, int good)
{
    unsigned sum = 0;
    f[3] = (unsigned char)numoff;
    for (int i = 2; i < numoff; i++) sum += f[i];
    f[numoff] = (unsigned char)((sum % 65536) / 256);
    f[numoff + 1] = (unsigned char)((sum % 65536) % 256 + (good ? 0 : 1));
    return numoff + 2;
}

static void send_frame(const unsigned char *f, int n)
{
    memcpy(last, f, n);
    lastlen = n;
    hexdump("sent", f, n);
    if (write(master, f, n) != n) perror("write");
}

/* reads one chunk (SCANER writes each reply with one Write, with pauses between them) */
static int read_chunk(unsigned char *buf, int size, int timeout_ms)
{
    struct pollfd p = { master, POLLIN, 0 };
    if (poll(&p, 1, timeout_ms) <= 0) return 0;
    usleep(30000);
    int n = read(master, buf, size);
    return n < 0 ? 0 : n;
}

static void answer_codes(const unsigned char *b, int n)
{
    if (n >= 3 && b[0] == 0xFD && b[1] == 0xFC) {
        unsigned char r[5] = { 0xFD, 0xFC, b[2], 0, 0 };
        if (b[2] == 0xFF) { printf("open code: answered\n"); write(master, r, 3); }
        else if (b[2] == 0x00) { printf("close code: answered\n"); write(master, r, 3); }
        else if (b[2] == 0x01 && n >= 5) {
            unsigned v = b[3] * 256 + b[4];
            if (v != 0) sysno = v;
            printf("system number %s: %u\n", v ? "set" : "read", sysno);
            r[3] = (unsigned char)(sysno / 256); r[4] = (unsigned char)(sysno % 256);
            write(master, r, 5);
        }
        else if (b[2] == 0x08 && n >= 5) printf("%s code\n", b[4] ? "start" : "end");
        else hexdump("command frame", b, n);
    }
}

static void print_text(const char *what, const unsigned char *b, int n)
{
    printf("%s \"%.*s\"\n", what, n, (const char *)b);
}

/* decodes what SCANER sends back for an order, a command or a query's first answer */
static void decode(const unsigned char *b, int n, int kind)
{
    if (n >= 3 && b[0] == 0xFD && b[1] == 0xFC) { answer_codes(b, n); return; }
    if (n < 5 || b[0] != 0xFD || b[1] != 0xFA) { hexdump("received", b, n); return; }
    if (b[3] == 0x09 && n >= 10 && b[6] == 0xFF) {
        printf("acknowledged: command %u, type %u, order %.3s\n", b[4], b[5], (const char *)b + 7);
        if (n > 10) decode(b + 10, n - 10, kind);   /* the answer came at once after it */
        return;
    }
    if (kind == 1) {                     /* order answer: length, flag, message */
        printf("answer flag %u: ", b[5]);
        print_text("", b + 6, n - 6);
    } else if (kind == 3) {              /* command answer: order-no length, message length, flag, order-no, message */
        printf("answer flag %u, order %.*s: ", b[6], b[4], (const char *)b + 7);
        print_text("", b + 7 + b[4], n - 7 - b[4]);
    } else hexdump("received", b, n);
}

static void wait_answers(int kind, int ms)
{
    unsigned char buf[2048];
    int n, count = 0;
    while ((n = read_chunk(buf, sizeof buf, ms)) > 0) {
        count++;
        decode(buf, n, kind);
        if (n >= 5 && buf[0] == 0xFD && buf[1] == 0xFC && buf[2] == 0x08 && buf[4] == 0) break;
        if (!(n >= 3 && buf[0] == 0xFD && buf[1] == 0xFC) && !(n >= 10 && buf[3] == 0x09 && buf[6] == 0xFF))
            ms = 1500;                   /* the answer came: only an end code may follow */
    }
    if (count == 0) printf("no answer\n");
    fflush(stdout);
}

static int put_str(unsigned char *f, int pos, const char *s, int width)
{
    int len = (int)strlen(s);
    for (int i = 0; i < width; i++) f[pos + i] = i < len ? (unsigned char)s[i] : ' ';
    return pos + width;
}

static void order(char **tok, int ntok, int good)
{
    unsigned char f[512];
    int tl = (int)strlen(tok[1]), pos = 6, nd = ntok - 2;
    if (ntok < 3) { printf("order <order-no> <table> <dish>[*qty] ...\n"); return; }
    serial++;
    f[0] = 0xFD; f[1] = 0xFA; f[2] = (unsigned char)channel; f[4] = 0x01;
    f[5] = (unsigned char)(tl << 3);                 /* table length, data type 0: order */
    pos = put_str(f, pos, tok[0], 3);
    memcpy(f + pos, tok[1], tl); pos += tl;
    f[pos++] = (unsigned char)nd;
    f[pos++] = 0;
    f[pos++] = (unsigned char)(serial / 256); f[pos++] = (unsigned char)(serial % 256);
    f[pos++] = 0;                                     /* no package, no sequence number */
    for (int i = 0; i < nd; i++) {
        char code[16]; double qty = 1;
        char *star = strchr(tok[2 + i], '*');
        snprintf(code, sizeof code, "%s", tok[2 + i]);
        if (star) { code[star - tok[2 + i]] = 0; qty = atof(star + 1); }
        f[pos++] = 0x02;                              /* with quantity */
        pos = put_str(f, pos, code, 5);
        unsigned q = (unsigned)(qty * 100 + 0.5);
        f[pos++] = (unsigned char)(q / 256); f[pos++] = (unsigned char)(q % 256);
    }
    send_frame(f, finish(f, pos, good));
    wait_answers(1, good ? 15000 : 2000);
}

/* command (3) and query (4) frames */
static int simple_frame(unsigned char *f, int type, int code, const char *pdcode, char **p, int np, int sep, unsigned ser, int flag)
{
    int pos = 13;
    f[0] = 0xFD; f[1] = 0xFA; f[2] = (unsigned char)channel; f[4] = (unsigned char)type; f[5] = (unsigned char)code;
    f[6] = (unsigned char)ser; f[7] = (unsigned char)flag;
    f[8] = (unsigned char)((sep << 4) | strlen(pdcode));
    memcpy(f + pos, pdcode, strlen(pdcode)); pos += (int)strlen(pdcode);
    for (int i = 0; i < 4; i++) {
        const char *s = i < np ? p[i] : "";
        f[9 + i] = (unsigned char)strlen(s);
        memcpy(f + pos, s, strlen(s)); pos += (int)strlen(s);
    }
    return finish(f, pos, 1);
}

static void command(char **tok, int ntok)
{
    unsigned char f[512];
    int sep = 0, np = ntok - 2;
    if (ntok < 2) { printf("cmd <code> <order-no> [p3 [p4 [p5 [p6]]]] [sep=N]\n"); return; }
    if (np > 0 && strncmp(tok[ntok - 1], "sep=", 4) == 0) { sep = atoi(tok[ntok - 1] + 4); np--; }
    serial++;
    send_frame(f, simple_frame(f, 3, atoi(tok[0]), tok[1], tok + 2, np, sep, serial % 256, 0));
    wait_answers(3, 40000);
}

/* packets: n, serial, flag (high nibble: packets, low nibble: this packet), up to 175 bytes */
static void query(char **tok, int ntok)
{
    unsigned char f[512], buf[2048], data[4096];
    int got = 0, flag = 0;
    if (ntok < 2) { printf("query <code> <order-no> [p3 [p4]]\n"); return; }
    serial++;
    send_frame(f, simple_frame(f, 4, atoi(tok[0]), tok[1], tok + 2, ntok - 2, 0, serial % 256, 0));
    for (;;) {
        int n = read_chunk(buf, sizeof buf, 40000);
        if (n <= 0) { printf("no answer\n"); break; }
        if (buf[0] == 0xFD && buf[1] == 0xFC) { answer_codes(buf, n); if (buf[2] == 0x08 && buf[4] == 0) break; continue; }
        if (buf[3] == 0x09) { decode(buf, n, 4); continue; }
        flag = buf[6];
        printf("packet %d of %d\n", flag & 15, flag >> 4);
        memcpy(data + got, buf + 7, n - 7); got += n - 7;
        if ((flag & 15) >= (flag >> 4)) continue;     /* the last one: the end code follows */
        send_frame(f, simple_frame(f, 4, atoi(tok[0]), tok[1], tok + 2, ntok - 2, 0, serial % 256, flag));
    }
    if (got > 3) {
        printf("answer flag %u, %u lines, order %.*s:", data[2], data[1], data[0], (const char *)data + 3);
        print_text("", data + 3 + data[0], got - 3 - data[0]);
    }
    fflush(stdout);
}

static void download(const char *what)
{
    unsigned char f[64], buf[2048];
    static unsigned char file[1 << 20];
    int code = strcmp(what, "base") == 0 ? 0x9A : strcmp(what, "detail") == 0 ? 0x8A : 0x91;
    int record = 1, records = 1, flag = 0, size = 0;
    serial++;
    while (record <= records) {
        int pos = 14;
        f[0] = 0xFD; f[1] = 0xFA; f[2] = (unsigned char)channel; f[4] = 0x02; f[5] = (unsigned char)code;
        f[6] = (unsigned char)(serial % 256); f[7] = (unsigned char)flag;
        f[8] = (unsigned char)(record / 256); f[9] = (unsigned char)(record % 256);
        f[10] = f[11] = f[12] = f[13] = 0;
        int len = finish(f, pos, 1);
        write(master, f, len);
        int n = read_chunk(buf, sizeof buf, 20000);
        if (n < 7) { printf("no answer for record %d\n", record); return; }
        flag = buf[6];
        int part = flag & 15, parts = flag >> 4;
        if (parts == 0) { printf("nothing to download\n"); return; }
        unsigned char *d = buf + 7; int dn = n - 7;
        if (part == 1) { records = d[0] * 256 + d[1]; d += 2; dn -= 2; }
        memcpy(file + size, d, dn); size += dn;
        if (part >= parts) { record++; flag = 0; }
    }
    char name[64];
    snprintf(name, sizeof name, "received-%s.DLF", what);
    FILE *o = fopen(name, "wb");
    fwrite(file, 1, size, o); fclose(o);
    printf("download %s complete: %d records, %d bytes, saved as %s\n", what, records, size, name);
    fflush(stdout);
}

int main(int argc, char **argv)
{
    char line[1024];
    linkname = argc > 1 ? argv[1] : "/dev/ttyUSB0";
    master = posix_openpt(O_RDWR | O_NOCTTY);
    if (master < 0 || grantpt(master) < 0 || unlockpt(master) < 0) { perror("pty"); return 1; }
    const char *slave = ptsname(master);
    int sfd = open(slave, O_RDWR | O_NOCTTY);          /* kept open: SCANER may close and reopen */
    struct termios t;
    tcgetattr(sfd, &t); cfmakeraw(&t); tcsetattr(sfd, TCSANOW, &t);
    unlink(linkname);
    if (symlink(slave, linkname) < 0) { perror(linkname); return 1; }
    printf("base station on %s (%s), system number %u\n", linkname, slave, sysno);
    fflush(stdout);
    for (;;) {
        struct pollfd p[2] = { { 0, POLLIN, 0 }, { master, POLLIN, 0 } };
        if (poll(p, 2, -1) < 0) continue;
        if (p[1].revents & POLLIN) {
            unsigned char buf[2048];
            int n = read_chunk(buf, sizeof buf, 0);
            if (n > 0) { decode(buf, n, 0); fflush(stdout); }
        }
        if (!(p[0].revents & (POLLIN | POLLHUP))) continue;
        if (!fgets(line, sizeof line, stdin)) break;
        char *tok[32]; int ntok = 0;
        for (char *s = strtok(line, " \t\r\n"); s && ntok < 32; s = strtok(0, " \t\r\n")) tok[ntok++] = s;
        if (ntok == 0) continue;
        if (!strcmp(tok[0], "quit")) break;
        else if (!strcmp(tok[0], "order")) order(tok + 1, ntok - 1, 1);
        else if (!strcmp(tok[0], "badsum")) order(tok + 1, ntok - 1, 0);
        else if (!strcmp(tok[0], "resend") && lastlen) { hexdump("sent", last, lastlen); write(master, last, lastlen); wait_answers(1, 15000); }
        else if (!strcmp(tok[0], "cmd")) command(tok + 1, ntok - 1);
        else if (!strcmp(tok[0], "query")) query(tok + 1, ntok - 1);
        else if (!strcmp(tok[0], "download") && ntok > 1) download(tok[1]);
        else if (!strcmp(tok[0], "channel") && ntok > 1) channel = atoi(tok[1]);
        else printf("? order | badsum | resend | cmd | query | download | channel | quit\n");
        fflush(stdout);
    }
    unlink(linkname);
    return 0;
}

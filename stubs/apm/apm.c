/* Stand-in for the cabinet platform runtime apm.dll (host, coin mech, Aime reader, switches,
   backup memory, network auth). Static values come from APM_* environment variables read on first
   use; device events from lines appended to the file named by APM_CTL, read on each Core_execute. */
#include <errno.h>
#include <pthread.h>
#include <stdbool.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <time.h>
#include <uchar.h>
#include <unistd.h>

#define API __attribute__((visibility("default")))
#define LOCK pthread_once(&once, init); pthread_mutex_lock(&mx)
#define UNLOCK pthread_mutex_unlock(&mx)
#define GET(T, name, expr) API T name(void) { LOCK; T r = (expr); UNLOCK; return r; }
#define BIT(i) (1u << (i))
typedef char16_t u16;

typedef struct { u16 id[17], shortId[12]; } SerialId;
typedef struct { uint32_t a, b; } Pair;
typedef struct { uint8_t values[10]; u16 str[21]; } AccessCode;
typedef struct { uint16_t vid, pid; u16 name[64]; } PadInfo; /* name: Input.GamepadName.ArraySize */
typedef struct { bool analog; uint8_t threshold; uint16_t assign[8]; } PadConfig;
typedef struct { bool valid; uint32_t kind; } SeqBegin;
typedef struct { bool valid; uint32_t kind, items; } SeqEnd;
typedef struct { uint32_t min, max, count; } HistItem;
typedef struct { uint32_t games, total, play, average, longest, shortest, histCount; HistItem hist[32]; } Book;
typedef struct { void *addr; uint64_t size; } Record;
typedef struct { bool stop; const u16 *path; } EmoneySound;
typedef struct { uint8_t hour, min; } Closing;
typedef struct { char alphabet; uint8_t number; } Matching;
enum { SOUND_NONE, SOUND_COIN, SOUND_CREDIT };
enum { PE_NONE, PE_PARAM, PE_STATE, PE_PAY, PE_ACC_BEGIN, PE_ACC_END };
enum { REC_VALID, REC_DIFFAPP, REC_BROKEN, REC_INVALID = -1 };

static pthread_once_t once = PTHREAD_ONCE_INIT;
static pthread_mutex_t mx;
static char gameId[16], backupDir[512];
static u16 gameIdW[16], appRoot[512], addrStr[64], gsServer[256], linkServer[256], locName[128],
    country[16], nick[8][64], region[8][64], creditStr[64], emoneyPath[512];
static int nickCount, regionCount, regionCode, authRegion, locationId, maxCredit, closingOk;
static bool develop, authGood, testBoot, advertise, fixedTitle, freePlay, readerOk, matchingOk;
static SerialId board, keychip;
static Pair version, resolution;
static uint32_t ipValue, multiplier, coinToCredit, gameCost;
static Matching matching;
static Closing closing[7];
static const char *sw[] = { "test", "service", "up", "down", "left", "right", "start", "push1", "push2",
    "push3", "push4", "push5", "push6", "push7", "push8", "home" };
static uint32_t on, prev, tapped, onNow, offNow;
static bool exitNeeded, errorOn, exitTest, padOn, pewview, emoneyOpen, dbAlive;
static PadInfo pad;
static PadConfig padConfig;
static long ctlPos;
static uint32_t credit, remain;
static int (*coinHook)(int);
static void (*emoneyHook)(EmoneySound *);
static bool playing, accPlaying;
static uint32_t playAimeId, accHandle, accKind;
static bool accOpen;
static time_t playStart, bootTime;
static long clockOffset; /* seconds the cabinet's clock runs ahead */
static Book book;
static bool aimeBusy, aimeResult, aimeMobile, confirmPending;
static int aimeError, confirmNext, confirmType;
static AccessCode code;
static Record rec[64];
static int recStatus[64];
static uint32_t recCount;
static bool setupOk;

static const char *env(const char *k, const char *d) { const char *v = getenv(k); return v && *v ? v : d; }
static long envl(const char *k, long d) { const char *v = env(k, NULL); return v ? strtol(v, NULL, 0) : d; }

static void wide(u16 *o, size_t n, const char *s) /* UTF-8 to UTF-16 (BMP) */
{
    size_t i = 0;
    for (const unsigned char *p = (const unsigned char *)s; *p && i + 1 < n; i++) {
        if (*p < 0x80) o[i] = *p++;
        else if ((*p & 0xE0) == 0xC0 && p[1]) { o[i] = (u16)((*p & 0x1F) << 6 | (p[1] & 0x3F)); p += 2; }
        else if ((*p & 0xF0) == 0xE0 && p[1] && p[2]) { o[i] = (u16)((*p & 0x0F) << 12 | (p[1] & 0x3F) << 6 | (p[2] & 0x3F)); p += 3; }
        else { o[i] = u'?'; p++; while ((*p & 0xC0) == 0x80) p++; }
    }
    o[i] = 0;
}

static void serial(SerialId *s, const char *id)
{
    char shortId[12] = { 0 };
    wide(s->id, 17, id);
    for (int i = 0; *id && i < 11; id++) if (*id != '-') shortId[i++] = *id;
    wide(s->shortId, 12, shortId);
}

static int parts(u16 (*o)[64], const char *s)
{
    int n = 0;
    for (char buf[64]; *s && n < 8; n++) {
        size_t l = strcspn(s, "|");
        snprintf(buf, sizeof buf, "%.*s", (int)l, s);
        wide(o[n], 64, buf);
        s += l + (s[l] == '|');
    }
    return n;
}

static uint32_t ip(const char *s)
{
    unsigned a, b, c, d;
    return sscanf(s, "%u.%u.%u.%u", &a, &b, &c, &d) == 4 ? a << 24 | b << 16 | c << 8 | d : 0;
}

static time_t cabinetTime(void) { return time(NULL) + clockOffset; }

static void clearBook(void)
{
    memset(&book, 0, sizeof book);
    for (int i = 0; i < 32; i++) book.hist[i] = (HistItem){ i * 60, i == 31 ? UINT32_MAX : (uint32_t)i * 60 + 59, 0 };
    bootTime = cabinetTime();
}

static void config(void) /* the static values; again on each `set <VAR> [value]` line */
{
    snprintf(gameId, sizeof gameId, "%s", env("APM_GAME_ID", "SXXX"));
    wide(gameIdW, 16, gameId);
    char cwd[512], tmp[512];
    wide(appRoot, 512, env("APM_APP_ROOT", getcwd(cwd, sizeof cwd) ? cwd : "."));
    snprintf(tmp, sizeof tmp, "%s/apm-backup", env("TMPDIR", "/tmp"));
    snprintf(backupDir, sizeof backupDir, "%s", env("APM_BACKUP_DIR", tmp));
    serial(&board, env("APM_BOARD_ID", "ABBB-00000000001"));
    serial(&keychip, env("APM_KEYCHIP_ID", "AKCC-00000000001"));
    sscanf(env("APM_GAME_VERSION", "1.00"), "%u.%u", &version.a, &version.b);
    sscanf(env("APM_RESOLUTION", "1920x1080"), "%ux%u", &resolution.a, &resolution.b);
    const char *r = env("APM_REGION", "japan");
    regionCode = !strcmp(r, "japan") ? 1 : !strcmp(r, "china") ? 2 : !strcmp(r, "export") ? 3 : atoi(r);
    develop = envl("APM_DEVELOP", 0);
    testBoot = envl("APM_TEST_MODE", 0);
    const char *addr = env("APM_IP_ADDRESS", "127.0.0.1");
    ipValue = ip(addr);
    wide(addrStr, 64, addr);
    authGood = envl("APM_AUTH_GOOD", 1);
    locationId = envl("APM_LOCATION_ID", 1);
    authRegion = envl("APM_AUTH_REGION_CODE", 1);
    wide(locName, 128, env("APM_LOCATION_NAME", "Local arcade"));
    nickCount = parts(nick, env("APM_LOCATION_NICKNAME", "Local"));
    regionCount = parts(region, env("APM_REGION_NAME", "Local region"));
    wide(country, 16, env("APM_COUNTRY_CODE", "JPN"));
    wide(gsServer, 256, env("APM_ABAAS_GS_SERVER", "127.0.0.1"));
    wide(linkServer, 256, env("APM_ABAAS_LINK_SERVER", "localhost"));
    advertise = envl("APM_ADVERTISE_SOUND", 1);
    fixedTitle = envl("APM_FIXED_TITLE", 0);
    unsigned n = 0;
    matchingOk = sscanf(env("APM_MATCHING_GROUP", "A1"), "%c%u", &matching.alphabet, &n) == 2;
    matching.number = (uint8_t)n;
    const char *c = env("APM_CLOSING_TIMES", "0:00");
    closingOk = 1;
    for (int i = 0; i < 7; i++) {
        unsigned h, m;
        closingOk &= sscanf(c, "%u:%u", &h, &m) == 2 && h < 24 && m < 60;
        closing[i] = (Closing){ (uint8_t)h, (uint8_t)m };
        if (strchr(c, ',')) c = strchr(c, ',') + 1;
    }
    freePlay = envl("APM_FREE_PLAY", 0);
    multiplier = envl("APM_COIN_MULTIPLIER", 1);
    coinToCredit = envl("APM_COIN_TO_CREDIT", 1) ?: 1;
    gameCost = envl("APM_GAME_COST", 1);
    maxCredit = envl("APM_MAX_CREDIT", 24);
    readerOk = envl("APM_AIME_READER", 1);
    clockOffset = envl("APM_CLOCK_OFFSET", 0);
}

static void init(void)
{
    pthread_mutexattr_t a;
    pthread_mutexattr_init(&a);
    pthread_mutexattr_settype(&a, PTHREAD_MUTEX_RECURSIVE); /* hooks may call back in */
    pthread_mutex_init(&mx, &a);
    config();
    dbAlive = envl("APM_AIME_DB", 1);
    clearBook();
}

/* ---- control file ---- */
static uint32_t addable(void)
{
    long units = ((long)maxCredit - credit) * coinToCredit - remain;
    return units > 0 && multiplier ? (uint32_t)((units + multiplier - 1) / multiplier) : 0;
}

static void coin(void)
{
    if (!addable()) return;
    uint32_t units = remain + multiplier;
    if (coinHook && !coinHook(units >= coinToCredit ? SOUND_CREDIT : SOUND_COIN)) return;
    credit += units / coinToCredit;
    remain = units % coinToCredit;
}

static void card(const char *digits)
{
    if (!aimeBusy || strlen(digits) != 20 || strspn(digits, "0123456789") != 20) return;
    if (!dbAlive) { aimeError = 2; aimeBusy = false; return; }
    memset(&code, 0, sizeof code);
    for (int i = 0; i < 20; i++) {
        code.values[i / 2] |= (uint8_t)((digits[i] - '0') << (i % 2 ? 0 : 4));
        code.str[i] = (u16)digits[i];
    }
    aimeMobile = confirmNext == 1;
    if (confirmNext) { confirmPending = true; confirmType = confirmNext; confirmNext = 0; }
    else { aimeResult = true; aimeBusy = false; }
}

static void command(char *s)
{
    char a[32] = "", b[32] = "", rest[448] = "";
    sscanf(s, "%31s %31s %447[^\r\n]", a, b, rest);
    int k = -1;
    for (int i = 0; i < 16; i++) if (!strcmp(b, sw[i])) k = i;
    if (k >= 0 && !strcmp(a, "press")) on |= BIT(k);
    else if (k >= 0 && !strcmp(a, "release")) on &= ~BIT(k);
    else if (k >= 0 && !strcmp(a, "tap")) { on |= BIT(k); tapped |= BIT(k); }
    else if (!strcmp(a, "coin")) for (int n = *b ? atoi(b) : 1; n > 0; n--) coin();
    else if (!strcmp(a, "card")) card(b);
    else if (!strcmp(a, "confirm")) confirmNext = !strcmp(b, "felica") ? 1 : !strcmp(b, "aime") ? 2 : 0;
    else if (!strcmp(a, "aime-error") && aimeBusy) {
        aimeError = !strcmp(b, "warning") ? 1 : !strcmp(b, "network") ? 2 : !strcmp(b, "fatal") ? 3 : 4;
        aimeBusy = confirmPending = false;
    }
    else if (!strcmp(a, "db")) dbAlive = !strcmp(b, "alive");
    else if (!strcmp(a, "emoney") && !strcmp(b, "window")) emoneyOpen = !strcmp(rest, "open");
    else if (!strcmp(a, "emoney") && (!strcmp(b, "play") || !strcmp(b, "stop"))) {
        bool stop = !strcmp(b, "stop");
        wide(emoneyPath, 512, rest);
        EmoneySound e = { stop, stop ? NULL : emoneyPath };
        if (emoneyHook) emoneyHook(&e);
    }
    else if (!strcmp(a, "gamepad") && !strcmp(b, "connect")) {
        unsigned v = 0, p = 0;
        int n = 0;
        sscanf(rest, "%x %x %n", &v, &p, &n);
        pad.vid = (uint16_t)v;
        pad.pid = (uint16_t)p;
        wide(pad.name, 64, rest + n);
        padOn = true;
    }
    else if (!strcmp(a, "gamepad")) { memset(&pad, 0, sizeof pad); padOn = false; }
    else if (!strcmp(a, "pewview")) pewview = !strcmp(b, "open");
    else if (!strcmp(a, "set")) { *rest ? setenv(b, rest, 1) : unsetenv(b); config(); }
    else if (!strcmp(a, "exit-needed")) exitNeeded = true;
    else if (!strcmp(a, "error")) errorOn = true;
    else if (*a) fprintf(stderr, "apm: unknown control line: %s", s);
}

static void readControl(void)
{
    const char *path = getenv("APM_CTL");
    FILE *f = path && *path ? fopen(path, "r") : NULL;
    if (!f) return;
    fseek(f, 0, SEEK_END);
    if (ftell(f) < ctlPos) ctlPos = 0;
    fseek(f, ctlPos, SEEK_SET);
    char line[512];
    while (fgets(line, sizeof line, f) && strchr(line, '\n')) {
        ctlPos += (long)strlen(line);
        command(line);
    }
    fclose(f);
}

/* ---- Core, Error, System, Network ---- */
API void Core_execute(void)
{
    LOCK;
    prev = on;
    on &= ~tapped;
    tapped = 0;
    readControl();
    onNow = on & ~prev;
    offNow = prev & ~on;
    UNLOCK;
}
GET(bool, Core_isExitNeeded, exitNeeded)
API bool Core_exitGame(bool test)
{
    LOCK;
    exitTest = test;
    fprintf(stderr, "apm: exit game%s\n", test ? " to test mode" : "");
    UNLOCK;
    return true;
}
GET(bool, Error_isOccurred, errorOn)
GET(bool, Error_setDeviceLost, errorOn = true)
GET(SerialId *, System_getBoardId, &board)
GET(SerialId *, System_getKeychipId, &keychip)
GET(int, System_getRegionCode, regionCode)
GET(bool, System_isDevelop, develop)
GET(Pair *, System_getResolution, &resolution)
GET(Pair *, System_getGameVersion, &version)
GET(const u16 *, System_getGameId, gameIdW)
GET(const u16 *, System_getAppRootPath, appRoot)
GET(uint32_t, NetworkProperty_getAddressValue, ipValue)
GET(const u16 *, NetworkProperty_getAddressString, addrStr)

/* ---- Input ---- */
API bool Input_isOn(int s) { LOCK; bool r = on & BIT(s); UNLOCK; return r; }
API bool Input_isOnNow(int s) { LOCK; bool r = onNow & BIT(s); UNLOCK; return r; }
API bool Input_isOffNow(int s) { LOCK; bool r = offNow & BIT(s); UNLOCK; return r; }
API bool Input_isFlipNow(int s) { LOCK; bool r = (onNow | offNow) & BIT(s); UNLOCK; return r; }
GET(bool, Input_isGamepadDetect, padOn)
GET(PadInfo *, Input_getGamepadInfo, &pad)
GET(bool, Input_isOpenPewviewWindow, pewview)
API bool Input_setGamepadConfig(PadConfig c) { LOCK; padConfig = c; UNLOCK; return true; }

/* ---- Credit ---- */
static bool enough(uint64_t count) { return freePlay || credit >= gameCost * count; }
static bool pay(uint64_t count)
{
    if (!enough(count)) return false;
    if (!freePlay) credit -= (uint32_t)(gameCost * count);
    return true;
}
API void Credit_setCoinInHook(int (*h)(int)) { LOCK; coinHook = h; UNLOCK; }
API void Credit_resetCoinInHook(void) { LOCK; coinHook = NULL; UNLOCK; }
GET(bool, Credit_isFreePlay, freePlay)
GET(uint32_t, Credit_getCoinMultipliers, multiplier)
GET(uint32_t, Credit_getCoinToCredit, coinToCredit)
GET(uint32_t, Credit_getCredit, credit)
GET(uint32_t, Credit_getRemain, remain)
GET(bool, Credit_isZero, !credit && !remain)
GET(uint32_t, Credit_getAddableCoin, addable())
API bool Credit_isGameCostEnough(uint64_t n) { LOCK; bool r = enough(n); UNLOCK; return r; }
API bool Credit_payGameCost(uint64_t n) { LOCK; bool r = pay(n); UNLOCK; return r; }
API const u16 *Credit_toString(void)
{
    char s[64];
    LOCK;
    int n = snprintf(s, sizeof s, "CREDIT(S) %u", credit);
    if (remain) snprintf(s + n, sizeof s - n, " %u/%u", remain, coinToCredit);
    wide(creditStr, 64, s);
    UNLOCK;
    return creditStr;
}

/* ---- Accounting, Sequence ---- */
API uint32_t AllnetAccounting_beginPlay(uint32_t kind)
{
    LOCK;
    accOpen = true;
    accKind = kind;
    uint32_t h = ++accHandle;
    UNLOCK;
    return h;
}
API bool AllnetAccounting_endPlay(uint32_t handle, uint32_t kind, uint32_t items)
{
    LOCK;
    bool r = accOpen && handle == accHandle && kind == accKind;
    if (r) accOpen = false;
    UNLOCK;
    return r;
}
static void endPlay(void)
{
    uint32_t t = (uint32_t)(cabinetTime() - playStart), bin = t / 60 < 31 ? t / 60 : 31;
    playing = accPlaying = false;
    book.play += t;
    book.average = book.play / (book.games ? book.games : 1);
    if (t > book.longest) book.longest = t;
    if (t < book.shortest || !book.shortest) book.shortest = t;
    book.hist[bin].count++;
    if (bin + 1 > book.histCount) book.histCount = bin + 1;
}
API bool Sequence_beginPlay(SeqBegin b, uint32_t uid, int *err, uint64_t count)
{
    LOCK;
    int e = playing ? PE_STATE : !pay(count) ? PE_PAY : PE_NONE;
    if (!e) {
        playing = true;
        accPlaying = b.valid;
        playAimeId = uid;
        playStart = cabinetTime();
        book.games++;
    }
    if (err) *err = e;
    UNLOCK;
    return !e;
}
API bool Sequence_continuePlay(SeqBegin b, SeqEnd e, int *err, uint64_t count)
{
    LOCK;
    int r = !playing ? PE_STATE : !pay(count) ? PE_PAY : PE_NONE;
    if (!r) accPlaying = b.valid;
    if (err) *err = r;
    UNLOCK;
    return !r;
}
API bool Sequence_endPlay(SeqEnd e, int *err)
{
    LOCK;
    int r = playing ? PE_NONE : PE_STATE;
    if (playing) endPlay();
    if (err) *err = r;
    UNLOCK;
    return !r;
}
GET(bool, Sequence_isPlaying, playing)
GET(bool, Sequence_isAccountingPlaying, accPlaying)
GET(uint32_t, Sequence_getPlayingAimeId, playing ? playAimeId : 0)
GET(bool, Sequence_isTest, testBoot || exitTest)
API Book *Sequence_getBookkeeping(void)
{
    LOCK;
    book.total = (uint32_t)(cabinetTime() - bootTime);
    UNLOCK;
    return &book;
}

/* ---- Aime ---- */
GET(bool, Aime_isDBAlive, dbAlive)
API bool Aime_start(void)
{
    LOCK;
    bool r = !aimeBusy;
    if (r) { aimeBusy = true; aimeResult = confirmPending = false; aimeError = 0; }
    UNLOCK;
    return r;
}
GET(bool, Aime_cancel, (aimeBusy = confirmPending = false, true))
GET(bool, Aime_isBusy, aimeBusy)
GET(bool, Aime_hasConfirm, confirmPending)
GET(int, Aime_getConfirm, confirmPending ? confirmType : 0)
API bool Aime_acceptConfirm(void)
{
    LOCK;
    bool r = confirmPending;
    if (r) { confirmPending = aimeBusy = false; aimeResult = true; }
    UNLOCK;
    return r;
}
GET(bool, Aime_hasResult, aimeResult)
GET(bool, Aime_hasError, aimeError != 0)
GET(int, Aime_getErrorCategory, aimeError)
GET(bool, Aime_setLedSuccess, readerOk)
GET(bool, Aime_setLedError, readerOk)
GET(bool, Aime_isReaderDetected, readerOk)
GET(bool, Aime_isMobile, aimeResult && aimeMobile)
API bool Aime_getAccessCode(AccessCode *c)
{
    LOCK;
    bool r = aimeResult && c;
    if (r) *c = code;
    UNLOCK;
    return r;
}
API bool Aime_getAimeId(uint32_t *id)
{
    LOCK;
    bool r = aimeResult && id;
    if (r) { /* the last nine digits */
        *id = 0;
        for (int i = 11; i < 20; i++) *id = *id * 10 + (code.str[i] - u'0');
    }
    UNLOCK;
    return r;
}
API bool Aime_sendLog(uint32_t uid, int status, uint64_t count) { LOCK; bool r = dbAlive && uid; UNLOCK; return r; }

/* ---- ApmSystemSetting, AllnetAuth ---- */
API bool ApmSystemSetting_getAdvertizeSound(bool *v) { LOCK; *v = advertise; UNLOCK; return true; }
API bool ApmSystemSetting_getFixedTitle(bool *v) { LOCK; *v = fixedTitle; UNLOCK; return true; }
API bool ApmSystemSetting_getMatchingGroup(Matching *m) { LOCK; if (matchingOk) *m = matching; UNLOCK; return matchingOk; }
API bool ApmSystemSetting_getClosingTimes(Closing *c) { LOCK; if (closingOk) memcpy(c, closing, sizeof closing); UNLOCK; return closingOk; }
API bool ApmSystemSetting_getTimeToClosingTime(uint32_t *sec)
{
    LOCK;
    time_t now = cabinetTime();
    struct tm t;
    localtime_r(&now, &t);
    Closing c = closing[t.tm_wday];
    int left = (c.hour * 60 + c.min) * 60 - ((t.tm_hour * 60 + t.tm_min) * 60 + t.tm_sec);
    *sec = !c.hour && !c.min ? UINT32_MAX : left > 0 ? (uint32_t)left : 0;
    UNLOCK;
    return closingOk;
}
GET(bool, AllnetAuth_isGood, authGood)
GET(bool, AllnetAuth_isDevelop, develop)
GET(uint32_t, AllnetAuth_getLocationId, locationId)
GET(int, AllnetAuth_getRegionCode, authRegion)
GET(const u16 *, AllnetAuth_getAbaasGsServerName, gsServer)
GET(const u16 *, AllnetAuth_getAbaasLinkServerName, linkServer)
GET(const u16 *, AllnetAuth_getLocationName, locName)
GET(const u16 *, AllnetAuth_getCountryCode, country)
GET(int, AllnetAuth_getLocationNicknamePartCount, nickCount)
GET(int, AllnetAuth_getRegionNamePartCount, regionCount)
API const u16 *AllnetAuth_getLocationNickname(int i) { LOCK; const u16 *r = i >= 0 && i < nickCount ? nick[i] : NULL; UNLOCK; return r; }
API const u16 *AllnetAuth_getRegionName(int i) { LOCK; const u16 *r = i >= 0 && i < regionCount ? region[i] : NULL; UNLOCK; return r; }

/* ---- Emoney ---- */
GET(bool, Emoney_isOpenMainWindow, emoneyOpen)
API void Emoney_setSoundHook(void (*h)(EmoneySound *)) { LOCK; emoneyHook = h; UNLOCK; }

/* ---- Backup: one file per record, "APMB", game id[16], size, checksum, bytes ---- */
static uint32_t sum(const uint8_t *p, uint64_t n) { uint32_t s = 0; while (n--) s = s * 31 + *p++; return s; }
static void recordPath(char *o, size_t n, uint32_t i) { snprintf(o, n, "%s/record%u.bin", backupDir, i); }

static int load(uint32_t i)
{
    Record r = rec[i];
    if (!r.addr || !r.size) return REC_INVALID;
    memset(r.addr, 0, r.size);
    char path[600], magic[4], id[16];
    uint64_t size = 0;
    uint32_t check = 0;
    recordPath(path, sizeof path, i);
    FILE *f = fopen(path, "rb");
    if (!f) return REC_BROKEN;
    int st = fread(magic, 4, 1, f) && fread(id, 16, 1, f) && fread(&size, 8, 1, f) && fread(&check, 4, 1, f)
        && !memcmp(magic, "APMB", 4) ? (strncmp(id, gameId, 16) ? REC_DIFFAPP : REC_VALID) : REC_BROKEN;
    if (st == REC_VALID) {
        uint8_t *buf = malloc(r.size);
        st = size == r.size && fread(buf, r.size, 1, f) && sum(buf, r.size) == check ? REC_VALID : REC_BROKEN;
        if (st == REC_VALID) memcpy(r.addr, buf, r.size);
        free(buf);
    }
    fclose(f);
    return st;
}

static bool save(uint32_t i)
{
    Record r = rec[i];
    if (!setupOk || i >= recCount || !r.addr || !r.size) return false;
    char path[600], tmp[610];
    for (char *p = strcpy(path, backupDir) + 1; (p = strchr(p, '/')); *p++ = '/') { *p = 0; mkdir(path, 0777); }
    if (mkdir(backupDir, 0777) && errno != EEXIST) return false;
    recordPath(path, sizeof path, i);
    snprintf(tmp, sizeof tmp, "%s.tmp", path);
    FILE *f = fopen(tmp, "wb");
    if (!f) return false;
    char id[16] = { 0 };
    strncpy(id, gameId, 16);
    uint32_t check = sum(r.addr, r.size);
    bool ok = fwrite("APMB", 4, 1, f) && fwrite(id, 16, 1, f) && fwrite(&r.size, 8, 1, f) && fwrite(&check, 4, 1, f)
        && fwrite(r.addr, r.size, 1, f);
    ok = !fclose(f) && ok && !rename(tmp, path);
    if (ok) recStatus[i] = REC_VALID;
    return ok;
}

API bool Backup_setupRecords(const Record *r, uint32_t count)
{
    LOCK;
    setupOk = r && count <= 64;
    recCount = setupOk ? count : 0;
    for (uint32_t i = 0; i < recCount; i++) {
        rec[i] = r[i];
        recStatus[i] = load(i);
    }
    UNLOCK;
    return setupOk;
}
API bool Backup_saveRecord(uint64_t i) { LOCK; bool r = i < recCount && save((uint32_t)i); UNLOCK; return r; }
API bool Backup_saveRecordByAddress(void *a)
{
    LOCK;
    bool r = false;
    for (uint32_t i = 0; a && i < recCount; i++) if (rec[i].addr == a) r = save(i);
    UNLOCK;
    return r;
}
GET(bool, Backup_isSetupSucceeded, setupOk)
API int Backup_getRecordStatus(uint64_t i) { LOCK; int r = setupOk && i < recCount ? recStatus[i] : REC_INVALID; UNLOCK; return r; }
API bool Sequence_clearBackup(void) /* the bookkeeping and every record */
{
    LOCK;
    clearBook();
    for (uint32_t i = 0; i < recCount; i++) {
        char path[600];
        recordPath(path, sizeof path, i);
        remove(path);
        if (rec[i].addr) memset(rec[i].addr, 0, rec[i].size);
        recStatus[i] = REC_BROKEN;
    }
    UNLOCK;
    return true;
}

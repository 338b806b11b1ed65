/* Stand-in for OctaveComm.dll, the native driver of the Octave/Sonata/Allegro water meters.
 * Written from its callers in 008_OctaveCommunication (OctaveCommWrapper.cs, the adapter and the
 * struct files), not from any published source. It behaves like one meter's memory: a Set stores
 * the struct's bytes and the matching Get returns them. Every call returns 0 (Success) or a
 * ResponseStatus code; IsConnected and IsRecording return 1 or 0. Built as libOctaveComm.so. */
#include <errno.h>
#include <math.h>
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <string.h>
#include <sys/stat.h>
#include <time.h>

enum { OK = 0, ILLEGAL_VALUE = 102, UNKNOWN_CMD = 103, COMMAND_FAIL = 107, NOT_INIT = 202, INIT_PORT_FAIL = 301,
       WRONG_PASSWORD = 309, ALREADY_RECORDING = 401, CREATE_FOLDER_FAIL = 402, MODULE_TIMEOUT = 802 };
enum { EV_CAL = 2, EV_SHORT = 3, EV_FULL = 4, EV_ACAM = 7, EV_FULL_EXT = 9 }; /* CallBackEventType */
#define MAXDEV 100
#define MAXE 512
#define TICK_MS 250
#define MAXLOGS 10

typedef void (*notify_t)(uint32_t dev, int code, void *data);
typedef struct { char key[32]; uint8_t idx[4]; uint8_t data[176]; } ent_t;
typedef struct { int n; ent_t e[MAXE]; } mem_t;
/* Event payloads, laid out as the adapter's C# structs marshal them (Mono, 64-bit). */
typedef struct { uint32_t mask; double uncal; float re; double acc; uint16_t agc[5]; } short_ev;
typedef struct { uint32_t mask; double up, dn, uncal; int64_t sos; float visc, re, cf, q; double acc; uint16_t agc[5]; } full_ev;
typedef struct __attribute__((packed)) { double up, dn, uncal, sos, visc, re, cf, q, net, pos, neg; uint16_t agc[6]; uint8_t str[4]; float p1, p2; } ext_ev;
typedef struct { double up, dn; float speed, zero; int step, err, last; } cal_ev;
typedef struct { int err, complete; struct __attribute__((packed)) { uint8_t idx; uint16_t v[6]; } m; } acam_ev;
_Static_assert(sizeof(short_ev) == 48 && sizeof(full_ev) == 80 && sizeof(ext_ev) == 112, "MSI event layout");
_Static_assert(sizeof(cal_ev) == 40 && sizeof(acam_ev) == 24, "calibration event layout");

static mem_t mem[3]; /* live memory, factory snapshot, distributor snapshot */
static pthread_mutex_t mx = PTHREAD_MUTEX_INITIALIZER, cbmx = PTHREAD_MUTEX_INITIALIZER;
static pthread_once_t once = PTHREAD_ONCE_INIT;
static char open_dev[MAXDEV];
static int next_dev = 1, cb_dev, seclvl, events, cal_left, cal_step, acam_left, acam_step, acc_count;
static int tunnel_pending, fota_started, fota_blocks, rec_file_size, rec_folder_size, rec_event_interval;
static long fota_bytes;
static notify_t cb;
static float cal_temp;
static double vol_pos, vol_neg, vol_last;
static const int log_full[4] = { 48, 24, 12, 6 }; /* FirstLog, SecondLog, FlowEvent, SystemEvent */
static int log_count[4] = { 48, 24, 12, 6 }; /* a new connection finds the logs full again */
static uint8_t fw[28] = { 4, 0, 17, 0, 0, 0, 0x2F, 0x1E, 0x3C, 0x5A, 'J', 'a', 'n', ' ', '1', '5', ' ', '2', '0', '2', '4', 0, 0, 0, 0, 0, 3, 0 };
static uint8_t backup[2048], tunnel_req[60], fota_hdr[16];
static FILE *rec;
static char rec_folder[512] = ".", rec_base[128] = "Recording";

static ent_t *find(mem_t *m, const char *key, const uint8_t *idx, int kl, int create)
{
    for (int i = 0; i < m->n; i++)
        if (!strcmp(m->e[i].key, key) && (!kl || !memcmp(m->e[i].idx, idx, kl))) return &m->e[i];
    if (!create || m->n == MAXE) return NULL;
    ent_t *e = &m->e[m->n++];
    memset(e, 0, sizeof *e);
    snprintf(e->key, sizeof e->key, "%s", key);
    if (kl) memcpy(e->idx, idx, kl);
    return e;
}
static void put(const char *key, const void *p, int n) { memcpy(find(&mem[0], key, NULL, 0, 1)->data, p, n); }
static const uint8_t *peek(const char *key) { ent_t *e = find(&mem[0], key, NULL, 0, 0); return e ? e->data : NULL; }
static int dev_ok(int d) { return d > 0 && d < MAXDEV && open_dev[d]; }
static int chk(int d) { pthread_mutex_lock(&mx); int r = dev_ok(d) ? OK : NOT_INIT; pthread_mutex_unlock(&mx); return r; }

static int st_get(int d, const char *key, void *p, int n, int ko, int kl)
{
    pthread_mutex_lock(&mx);
    int r = dev_ok(d) ? OK : NOT_INIT;
    if (!r) {
        uint8_t k[4];
        memcpy(k, (uint8_t *)p + ko, kl);
        ent_t *e = find(&mem[0], key, k, kl, 0);
        if (e) memcpy(p, e->data, n);
        else { memset(p, 0, n); memcpy((uint8_t *)p + ko, k, kl); } /* never written: zeros */
    }
    pthread_mutex_unlock(&mx);
    return r;
}
static int st_set(int d, const char *key, const void *p, int n, int ko, int kl)
{
    pthread_mutex_lock(&mx);
    int r = dev_ok(d) ? OK : NOT_INIT;
    ent_t *e = r ? NULL : find(&mem[0], key, (const uint8_t *)p + ko, kl, 1);
    if (e) memcpy(e->data, p, n);
    else if (!r) r = COMMAND_FAIL;
    pthread_mutex_unlock(&mx);
    return r;
}

#define GET(fn, key, n, ko, kl) int fn(int d, void *p) { return st_get(d, key, p, n, ko, kl); }
#define SET(fn, key, n, ko, kl) int fn(int d, const void *p) { return st_set(d, key, p, n, ko, kl); }
#define PAIR(k, n) GET(Get##k, #k, n, 0, 0) SET(Set##k, #k, n, 0, 0)
#define VPAIR(k, n) GET(VELMERA_Get##k, #k, n, 0, 0) SET(VELMERA_Set##k, #k, n, 0, 0)
static mem_t counted; /* the commands that carry no data: how often each was carried out (StandInCount) */
static int count(int d, const char *fn)
{
    pthread_mutex_lock(&mx);
    int r = dev_ok(d) ? OK : NOT_INIT;
    ent_t *e = r ? NULL : find(&counted, fn, NULL, 0, 1);
    if (e) (*(int *)e->data)++;
    pthread_mutex_unlock(&mx);
    return r;
}
#define CMD(fn) int fn(int d) { return count(d, #fn); }

VPAIR(MeterIDInfo, 40) VPAIR(FlowLimits, 24) VPAIR(FlowAlarms, 16) VPAIR(SystemTick, 4) VPAIR(DisplayProperties, 4)
VPAIR(CommTimeOut, 1) VPAIR(GeometryMeasurement, 16)
PAIR(DFlowParameters, 12) PAIR(CalibParameters, 16) PAIR(Table3Params, 4) PAIR(CommMode, 4) PAIR(PulseParameters, 17)
PAIR(4_20mParams, 32) PAIR(EncoderMode, 1) PAIR(EncoderConfig, 35) PAIR(EncoderParams, 11) PAIR(EncoderPulses, 6)
PAIR(EncoderInterface, 53) PAIR(SimulationParams, 34) PAIR(EventType, 2) PAIR(Holiday, 2) PAIR(SecurityConfig, 16)
PAIR(SecurityPasswords, 52) PAIR(ModbusInterface, 46) PAIR(MbusInterface, 46) PAIR(MbusAlarmOverPulse, 5)
PAIR(AlarmOverPulse, 15) PAIR(DisplayFactor, 2) PAIR(TemperatureConfig, 1) PAIR(BellanorBaseConfig, 32)
PAIR(BellanorConfig, 153) PAIR(AlarmParamsConfig, 106) PAIR(FlowAlarmDuration, 4) PAIR(LogParamConfig, 10)
PAIR(LogParamConfig2, 18) PAIR(SleepModeConfig, 3) PAIR(3GConfigParams, 23) PAIR(3GDSConfigParams, 4)
PAIR(3GAdvConfigParams, 13) PAIR(3GAdv2ConfigParams, 30) PAIR(SonataLcdType, 1) PAIR(AsicHighLowSetup, 8)
PAIR(SigfoxParameters, 48) PAIR(MbusAdvancedConfig, 16) PAIR(FlowDisplayFilter, 2) PAIR(PressureSensorConfig, 59)
PAIR(WMbusConfig, 67) PAIR(TestMode, 1) PAIR(PulseAdvancedParameters, 20) PAIR(ASICType, 1) PAIR(ACAMRegisters, 88)
PAIR(ACAMAdvanceConfig, 9) PAIR(PulseAnd4_20Type, 1) PAIR(ExtendedEncoderInterface, 50) PAIR(PipeStandardType, 30)
PAIR(AllegroConfig, 48) PAIR(DisplayFlowMode, 1) PAIR(DisplayFlowTimingParam, 32) PAIR(MainHostConfig, 27)
PAIR(PwrMinMax, 2) SET(SetRTCDataTime, "RTCDataTime", 7, 0, 0)
GET(GetTable3ExtendedParams, "Table3ExtendedParams", 4, 0, 0) SET(SetTable3EExtendedParams, "Table3ExtendedParams", 4, 0, 0)
/* Indexed entries: the request field (Idx, Base+offset, offset, ADR_Reg) picks the entry. */
GET(GetTable3Point, "Table3Point", 18, 16, 2) SET(SetTable3Point, "Table3Point", 18, 16, 2)
GET(GetTable3ExtendedPoint, "Table3ExtendedPoint", 26, 24, 2) SET(SetTable3ExtendedPoint, "Table3ExtendedPoint", 26, 24, 2)
GET(GetDFlowAsicMemory, "DFlowAsicMemory", 6, 0, 4) SET(SetDFlowAsicMemory, "DFlowAsicMemory", 6, 0, 4)
GET(GetDFlowAsicRegister, "DFlowAsicRegister", 4, 0, 2) SET(SetDFlowAsicRegister, "DFlowAsicRegister", 4, 0, 2)
GET(ReadACAMRegister, "ACAMRegister", 8, 0, 4) SET(WriteACAMRegister, "ACAMRegister", 8, 0, 4)
GET(GetExtendedTunnelFromModule, "ExtendedTunnel", 169, 0, 0) SET(SetExtendedTunnelToModule, "ExtendedTunnel", 169, 0, 0)
GET(GetDflowStageTime, "DflowStageTime", 2, 0, 0) SET(SetLCDWorkMode, "LCDWorkMode", 2, 0, 0)
GET(VELMERA_GetAsicVersion, "AsicVersion", 6, 0, 0) GET(GetBatteryADC, "BatteryADC", 2, 0, 0)
GET(GetPressureValue, "PressureValue", 4, 0, 0) GET(GetAccelerometerParameters, "AccelerometerParameters", 7, 0, 0)
GET(GetWMbusInfo, "WMbusInfo", 23, 0, 0) GET(GetLoraDeveUi, "LoraDeveUi", 8, 0, 0)
GET(VELMERA_ReadDebugParameters, "DebugParameters", 37, 0, 0) GET(VELMERA_ReadExtDebugParameters, "ExtDebugParameters", 60, 0, 0)
CMD(VELMERA_ResetAll) CMD(ResetAlarms) CMD(Stage2Calibration) CMD(DoAccelerometerCalibration) CMD(GetExternalFlashStatus)
int ResetSpecificAlarms(int d, const void *p) { return count(d, "ResetSpecificAlarms"); }
int SetDflowStageTime(int d, uint16_t v) { return st_set(d, "DflowStageTime", &v, 2, 0, 0); }

__attribute__((constructor)) static void init(void)
{
    uint16_t batt = 3600, evtype = 2;
    float bar = 3.0f;
    uint8_t asic[6] = { 2, 0, 1, 0, 0, 0 }, eui[8] = { 0x70, 0xB3, 0xD5, 0x7E, 0xD0, 0x00, 0x12, 0x34 };
    uint8_t accm[7] = { 0, 0, 0, 0, 0, 0xE8, 0x03 }, id[40] = "0000000000012345PCB-000001", pw[52] = "user0";
    id[35] = 'O';
    strcpy((char *)pw + 13, "distrib1"), strcpy((char *)pw + 26, "admin2"), strcpy((char *)pw + 39, "super3");
    put("MeterIDInfo", id, 40), put("AsicVersion", asic, 6), put("SecurityPasswords", pw, 52), put("EventType", &evtype, 2);
    put("BatteryADC", &batt, 2), put("PressureValue", &bar, 4), put("LoraDeveUi", eui, 8), put("AccelerometerParameters", accm, 7);
    memcpy(backup, id, 40); /* the NFC backup opens with the meter's id (DEV_ID) */
    mem[1] = mem[2] = mem[0];
}

static double now_s(void) { struct timespec t; clock_gettime(CLOCK_MONOTONIC, &t); return t.tv_sec + t.tv_nsec / 1e9; }
static double field(const char *key, int off, double dflt)
{
    const uint8_t *p = peek(key);
    double v = 0;
    if (p) memcpy(&v, p + off, 8);
    return v != 0 ? v : dflt;
}
/* Flow in m3/h: the simulated flow while simulation mode is on, else a steady 1.5. */
static double flow_now(void) { const uint8_t *s = peek("SimulationParams"); return s && (s[0] | s[1]) ? field("SimulationParams", 2, 0) : 1.5; }
static void advance(void)
{
    double t = now_s(), dv = flow_now() * (t - vol_last) / 3600;
    if (vol_last > 0) { if (dv >= 0) vol_pos += dv; else vol_neg -= dv; }
    vol_last = t;
}
static void rtc_now(uint8_t *p)
{
    const uint8_t *s = peek("RTCDataTime");
    time_t t = time(NULL);
    struct tm tm;
    localtime_r(&t, &tm);
    uint8_t v[7] = { tm.tm_wday ? tm.tm_wday : 7, tm.tm_mon + 1, tm.tm_mday, tm.tm_year % 100, tm.tm_hour, tm.tm_min, tm.tm_sec };
    memcpy(p, s ? s : v, 7);
}
int GetRTCDataTime(int d, uint8_t *p) { pthread_mutex_lock(&mx); int r = dev_ok(d) ? OK : NOT_INIT; if (!r) rtc_now(p); pthread_mutex_unlock(&mx); return r; }

/* Event thread: every TICK_MS it advances the totalizer, writes a recording line and calls the
 * callback with calibration steps (zero-flow, ACAM) and, while events mode is on, MSI events. */
static void *run(void *arg)
{
    for (;;) {
        struct timespec ts = { 0, TICK_MS * 1000000L };
        nanosleep(&ts, NULL);
        struct { int code; union { short_ev s; full_ev f; ext_ev x; cal_ev c; acam_ev a; } u; } ev[3];
        int n = 0;
        memset(ev, 0, sizeof ev);
        pthread_mutex_lock(&mx);
        advance();
        double q = flow_now(), L = field("GeometryMeasurement", 0, 0.1), dia = field("GeometryMeasurement", 8, 0.05), c = 1482;
        double v = q / 3600 / (M_PI * dia * dia / 4), up = L / (c - v) * 1e6, dn = L / (c + v) * 1e6, re = v * dia / 1e-6;
        const uint8_t *pv = peek("PressureValue");
        float bar = 0;
        double acc = vol_pos - vol_neg;
        if (pv) memcpy(&bar, pv, 4);
        if (rec) {
            struct timespec rt;
            struct tm tm;
            clock_gettime(CLOCK_REALTIME, &rt), localtime_r(&rt.tv_sec, &tm);
            fprintf(rec, "%02d:%02d:%02d.%03ld;%.4f;%.4f;%.4f;%.6f\n", tm.tm_hour, tm.tm_min, tm.tm_sec, rt.tv_nsec / 1000000, q, up, dn, acc);
            fflush(rec);
        }
        if (cal_left) {
            cal_ev *e = &ev[n].u.c;
            ev[n++].code = EV_CAL;
            e->up = e->dn = L / c * 1e6;
            e->speed = 1402.4f + 5.04f * cal_temp - 0.058f * cal_temp * cal_temp, e->zero = 0.05f;
            e->step = ++cal_step, e->last = --cal_left == 0;
        }
        if (acam_left) {
            acam_ev *e = &ev[n].u.a;
            ev[n++].code = EV_ACAM;
            e->m.idx = acam_step++;
            for (int i = 0; i < 6; i++) e->m.v[i] = 1000 + 10 * acam_step + i;
            e->complete = --acam_left == 0;
        }
        if (events) {
            const uint8_t *t = peek("EventType");
            int type = t ? t[0] | t[1] << 8 : 2; /* meter event type: 2 short, 3 long, 7 extended long */
            ev[n].code = type == 3 ? EV_FULL : type == 7 ? EV_FULL_EXT : EV_SHORT;
            if (type == 3) ev[n].u.f = (full_ev){ 0, up, dn, v, (int64_t)(c * 1000), 1e-6f, re, 1.0f, q, acc, { 120, 120, 120, 120, 1 } };
            else if (type == 7) ev[n].u.x = (ext_ev){ up, dn, v, c, 1e-6, re, 1.0, q, acc, vol_pos, vol_neg, { 120, 120, 120, 120, 120, 120 }, { 80, 80, 80, 80 }, bar, bar };
            else ev[n].u.s = (short_ev){ 0, v, re, acc, { 120, 120, 120, 120, 1 } };
            n++;
        }
        pthread_mutex_unlock(&mx);
        pthread_mutex_lock(&cbmx);
        for (int i = 0; i < n && cb && chk(cb_dev) == OK; i++) cb(cb_dev, ev[i].code, &ev[i].u);
        pthread_mutex_unlock(&cbmx);
    }
    return arg;
}
static void start_thread(void) { pthread_t t; pthread_create(&t, NULL, run, NULL); pthread_detach(t); }

static int define(void)
{
    pthread_mutex_lock(&mx);
    int id = 0;
    for (int i = 1; i < MAXDEV && !id; i++, next_dev = next_dev % (MAXDEV - 1) + 1)
        if (!open_dev[next_dev]) id = next_dev;
    if (id) open_dev[id] = 1, seclvl = 0, memcpy(log_count, log_full, sizeof log_count);
    pthread_mutex_unlock(&mx);
    return id ? id : INIT_PORT_FAIL;
}
int DefineConnection(int port, int baud, int retries, int mode) { return define(); }
int OpenConnection(int port, int baud, int retries, int mode) { return define(); }
int DefineNFCConnection(const char *serial, int mode) { return define(); }
int CloseConnection(int d) { pthread_mutex_lock(&mx); int r = dev_ok(d) ? OK : NOT_INIT; if (!r) open_dev[d] = 0; pthread_mutex_unlock(&mx); return r; }
int IsConnected(int d) { return chk(d) == OK; }
/* Not an OctaveComm.dll export: lets the tests raise the driver's unsolicited events that the
 * stand-in never sends by itself (6 CommTimeout, 10001 Inactivity, 10002 EndLimitRec). */
void StandInRaiseEvent(int code)
{
    pthread_mutex_lock(&cbmx);
    if (cb && chk(cb_dev) == OK) cb(cb_dev, code, NULL);
    pthread_mutex_unlock(&cbmx);
}
/* Not an export either: how often a command that carries no data was carried out. */
int StandInCount(const char *fn) { pthread_mutex_lock(&mx); ent_t *e = find(&counted, fn, NULL, 0, 0); int n = e ? *(int *)e->data : 0; pthread_mutex_unlock(&mx); return n; }
/* Not an export either: the LCD work mode last set (the driver has no getter for it), -1 before any. */
int StandInLCDWorkMode(void) { pthread_mutex_lock(&mx); const uint8_t *p = peek("LCDWorkMode"); int m = p ? p[0] | p[1] << 8 : -1; pthread_mutex_unlock(&mx); return m; }
void SetCallbackNotify(int d, notify_t f, int fmt)
{
    pthread_mutex_lock(&cbmx);
    cb = f, cb_dev = d;
    pthread_mutex_unlock(&cbmx);
    if (f) pthread_once(&once, start_thread);
}

#define WITH_DEV(...) pthread_mutex_lock(&mx); int r = dev_ok(d) ? OK : NOT_INIT; if (!r) { __VA_ARGS__; } pthread_mutex_unlock(&mx); return r;
/* A few commands only switch a flag or a counter. */
#define FLAG(fn, ...) int fn(int d) { WITH_DEV(__VA_ARGS__) }
FLAG(VELMERA_StartMSIMode, (void)0)
FLAG(VELMERA_StopMSIMode, events = 0)
FLAG(VELMERA_SaveFactorySettings, mem[1] = mem[0])
FLAG(VELMERA_RestoreFactorySettings, mem[0] = mem[1])
FLAG(SaveDistributor, mem[2] = mem[0])
FLAG(RestoreDistributor, mem[0] = mem[2])
FLAG(VELMERA_ResetVolume, advance(); vol_pos = vol_neg = 0; acc_count++)
FLAG(ResetAccumulatorCounter, acc_count = 0)
FLAG(ClearDataLog, memset(log_count, 0, sizeof log_count))
FLAG(ClearPressureDataLog, log_count[0] = log_count[1] = 0)
FLAG(StopRecording, if (rec) fclose(rec); rec = NULL)
int IsRecording(int d) { pthread_mutex_lock(&mx); int r = rec != NULL; pthread_mutex_unlock(&mx); return r; }

int VELMERA_GetMSUVersion(int d, void *p) { WITH_DEV(memcpy(p, fw, 28)) }
int IsSonataMeter(int d, int *p) { WITH_DEV(*p = fw[0] == 5) }
int IsAllegroMeter(int d, int *p) { WITH_DEV(*p = fw[0] == 6) }
int IsSonataSprintMeter(int d, int *p) { WITH_DEV(*p = 0) }
int VELMERA_EventsMode(int d, const uint8_t *p) { WITH_DEV(events = p[0] != 0) }
int GetSecurityLevel(int d, uint8_t *p) { WITH_DEV(p[0] = seclvl) }
int GetVolumeTotalizer(int d, double *p) { WITH_DEV(advance(); p[0] = vol_pos; p[1] = vol_neg) }
int GetVolumeTotalizerBackup(int d, uint8_t *p)
{
    WITH_DEV(advance(); double v[3] = { vol_pos, vol_neg, vol_pos - vol_neg }; memcpy(p, v, 24); memcpy(p + 24, &acc_count, 4))
}
int SetSpeedSoundDelay(int d, float v) { WITH_DEV(double x = v; memcpy(find(&mem[0], "CalibParameters", NULL, 0, 1)->data, &x, 8)) }
int SetZeroFlowDelay(int d, float v) { WITH_DEV(double x = v; memcpy(find(&mem[0], "CalibParameters", NULL, 0, 1)->data + 8, &x, 8)) }
int SetRecordingStoreSizes(int d, int file, int folder) { WITH_DEV(rec_file_size = file; rec_folder_size = folder) }
int SetRecordingEventInterval(int d, int ms) { WITH_DEV(rec_event_interval = ms) }
int SetRecordingFolder(int d, const char *s) { WITH_DEV(snprintf(rec_folder, sizeof rec_folder, "%s", s ? s : ".")) }
int SetRecordingBaseFileName(int d, const char *s) { WITH_DEV(snprintf(rec_base, sizeof rec_base, "%s", s ? s : "Recording")) }
int GetMaxLogsInOneCommand(int d, int *n) { WITH_DEV(*n = MAXLOGS) }
int GetDataLogCount(int d, int t, int *n) { WITH_DEV(if (t < 0 || t > 3) r = ILLEGAL_VALUE; else *n = log_count[t]) }

/* Password check: the highest security level whose stored password matches wins. */
int CheckPassword(int d, const char *p)
{
    WITH_DEV(
        char want[27] = { 0 }, pw[14] = { 0 };
        const uint8_t *s = peek("SecurityPasswords");
        memcpy(want, p, 26);
        r = WRONG_PASSWORD;
        for (int i = 3; i >= 0 && r && s; i--) {
            memcpy(pw, s + 13 * i, 13);
            if (pw[0] && !strcmp(pw, want)) seclvl = i, r = OK;
        })
}

int StartAutoCalibrationDelayMode(int d, uint16_t cycles, float temperature)
{
    pthread_once(&once, start_thread);
    WITH_DEV(if (!cycles) r = ILLEGAL_VALUE; else cal_left = cycles, cal_step = 0, cal_temp = temperature)
}
int EnableACAMCalibtration(int d, const uint8_t *m)
{
    pthread_once(&once, start_thread);
    WITH_DEV(if (m[0] > 1) r = ILLEGAL_VALUE; else acam_left = m[0] ? 3 : 0, acam_step = 0) /* STOP_CAL 0, START_CAL 1 */
}

int StartRecording(int d, uint32_t mask, int interval)
{
    char path[700];
    time_t t = time(NULL);
    struct tm tm;
    localtime_r(&t, &tm);
    pthread_once(&once, start_thread);
    WITH_DEV(
        snprintf(path, sizeof path, "%s/%s_%04d%02d%02d_%02d%02d%02d.txt", rec_folder, rec_base, tm.tm_year + 1900,
                 tm.tm_mon + 1, tm.tm_mday, tm.tm_hour, tm.tm_min, tm.tm_sec);
        if (rec) r = ALREADY_RECORDING;
        else if ((mkdir(rec_folder, 0777) && errno != EEXIST) || !(rec = fopen(path, "w"))) r = CREATE_FOLDER_FAIL;
        else fprintf(rec, "# mask=%u interval=%d\nTime;Flow;UpStream;DownStream;Accumulation\n", mask, interval))
}

static int log_range(int d, int t, int s, int e, int lo)
{
    if (!dev_ok(d)) return NOT_INIT;
    return t < lo || t > lo + 1 || s < 0 || e < s || e >= log_count[t] ? ILLEGAL_VALUE : OK;
}
int GetDataLog(int d, int t, int s, int e, double *buf, uint8_t *rtc, uint16_t *dur)
{
    pthread_mutex_lock(&mx);
    int r = log_range(d, t, s, e, 0);
    for (int i = s; !r && i <= e; i++) buf[2 * (i - s)] = 0.25 * (i + 1) * (t + 1), buf[2 * (i - s) + 1] = 0.01 * i;
    if (!r) rtc_now(rtc), *dur = 60;
    pthread_mutex_unlock(&mx);
    return r;
}
int GetPressureDataLog(int d, int t, int s, int e, uint8_t *buf, uint8_t *rtc, uint16_t *dur)
{
    pthread_mutex_lock(&mx);
    int r = log_range(d, t, s, e, 0);
    for (int i = s; !r && i <= e; i++) {
        double v[2] = { 0.25 * (i + 1) * (t + 1), 0.01 * i };
        uint8_t psi[4] = { 45, 40, 50, 46 };
        memcpy(buf + 20 * (i - s), v, 16), memcpy(buf + 20 * (i - s) + 16, psi, 4);
    }
    if (!r) rtc_now(rtc), *dur = 60;
    pthread_mutex_unlock(&mx);
    return r;
}
/* Event log items, one hour apart up to now; flow events are types 0-3, system events 4-9. */
int GetDataEventLog(int d, int t, int s, int e, uint8_t *buf)
{
    pthread_mutex_lock(&mx);
    int r = log_range(d, t, s, e, 2);
    for (int i = s; !r && i <= e; i++) {
        time_t ti = time(NULL) - (time_t)(log_count[t] - i) * 3600;
        struct tm tm;
        localtime_r(&ti, &tm);
        uint8_t item[7] = { tm.tm_year % 100, tm.tm_mon + 1, tm.tm_mday, tm.tm_hour, tm.tm_min, t == 2 ? i % 4 : 4 + i % 6, i % 2 };
        memcpy(buf + 7 * (i - s), item, 7);
    }
    pthread_mutex_unlock(&mx);
    return r;
}

int VELMERA_ReadBackupParameters(int d, int off, uint8_t *buf, int n)
{
    WITH_DEV(if (off < 0 || n < 0 || off + n > (int)sizeof backup) r = ILLEGAL_VALUE; else memcpy(buf, backup + off, n))
}
int VELMERA_WriteBackupParameters(int d, int off, const uint8_t *buf, int n)
{
    WITH_DEV(if (off < 0 || n < 0 || off + n > (int)sizeof backup) r = ILLEGAL_VALUE; else memcpy(backup + off, buf, n))
}
int SaveConfigFromFile(int d, const char *path)
{
    WITH_DEV(FILE *f = path ? fopen(path, "rb") : NULL; if (f) fclose(f); else r = ILLEGAL_VALUE)
}

/* FOTA: the header opens a transfer, blocks are counted, and after the last block the meter runs
 * the new image, so the firmware version becomes the header's major.minor.revision. */
int SetFotaSize(int d, const uint8_t *h) { WITH_DEV(memcpy(fota_hdr, h, 16); fota_started = 1; fota_blocks = 0; fota_bytes = 0) }
int SetFotaBlock(int d, const uint8_t *b)
{
    int last, len = b[8] | b[9] << 8;
    memcpy(&last, b, 4);
    WITH_DEV(
        if (!fota_started) r = NOT_INIT;
        else if (len > 128) r = ILLEGAL_VALUE;
        else {
            fota_blocks++, fota_bytes += len;
            if (last) fw[0] = fota_hdr[8], fw[1] = 0, fw[2] = fota_hdr[9], fw[3] = 0, fw[4] = fota_hdr[10], fw[5] = 0,
                      memcpy(fw + 6, fota_hdr, 2), memset(fw + 8, 0, 2), fota_started = 0;
        })
}

/* LoRa module tunnel: byte 0 = 1 (LoRa), byte 1 = query: 0x00 OMS parameters, 0x04 RTC, 0x06 info. */
int SetTunnelToModule(int d, const uint8_t *p) { WITH_DEV(memcpy(tunnel_req, p, 60); tunnel_pending = 1) }
int GetTunnelFromModule(int d, uint8_t *p)
{
    time_t t = time(NULL);
    struct tm tm;
    localtime_r(&t, &tm);
    uint32_t stamp = tm.tm_min << 1 | tm.tm_hour << 7 | (tm.tm_wday ? tm.tm_wday : 7) << 12 | tm.tm_mday << 15 |
                     (tm.tm_mon + 1) << 20 | (tm.tm_year % 100) << 24;
    WITH_DEV(
        const uint8_t *eui = peek("LoraDeveUi");
        if (!tunnel_pending) r = MODULE_TIMEOUT;
        else if (memset(p, 0, 60), tunnel_pending = 0, tunnel_req[0] != 1) r = UNKNOWN_CMD;
        else if (tunnel_req[1] == 0x06) {
            uint8_t head[7] = { 1, 1, 60, 11, 1, 0, 1 }; /* info message, protocol 1, RSSI 60, SW 1.11 (minor 11: OMS region), HW 1.0 */
            uint16_t batt = 3600;
            memcpy(p, head, 7), memcpy(p + 7, eui, 8), p[21] = 1, memcpy(p + 22, &batt, 2);
        } else if (tunnel_req[1] == 0x00) p[1] = 1, p[2] = 0x2C, p[3] = 0x2D, memcpy(p + 4, eui + 4, 4);
        else if (tunnel_req[1] == 0x04) memcpy(p + 1, &stamp, 4), p[5] = tm.tm_sec;
        else r = UNKNOWN_CMD;)
}

/*
 * Stand-in for the native ThumbnailXpress engine (Drarivan.ThumbnailXpress3.Common.3.0.20.0.ssm),
 * which cannot be had. It implements the TN_ functions that Drarivan.ThumbnailXpressSdk calls, with
 * the same calling conventions (nonzero is success; ErrorInfo carries the number and message of a
 * failure).
 *
 * What it does: keeps each control's settings, items, selection and filters; lists directories
 * through the filters; decodes pictures with libgdiplus (from the file, or from the bytes of a
 * stream item) and makes each thumbnail fitted into CellWidth x CellHeight with its aspect ratio
 * kept; raises ItemComplete, Error, LoadFromStream and SelectedIndexChange through the callback.
 * Thumbnails are made when items are added (or at EndUpdate while an update is open).
 * What it does not do: draw, scroll or take input in the window (under Mono the handle is no X11
 * window). It keeps the view's settings and answers the view queries from a cell layout over the
 * control's default 200 x 200 client area. It never sends Paint or drag events, has no FTP, PDF or
 * CAD support, and refuses every licence unlock.
 */
#define _GNU_SOURCE
#include <stdint.h>
#include <stdlib.h>
#include <stddef.h>
#include <string.h>
#include <stdio.h>
#include <dirent.h>
#include <fnmatch.h>
#include <sys/stat.h>
#include <time.h>
#include <unistd.h>

#define EXPORT __attribute__((visibility("default")))

/* ---- libgdiplus, declared here ---- */
typedef void GpImage;
typedef struct { uint32_t Data1; uint16_t Data2, Data3; uint8_t Data4[8]; } GUID;
typedef struct { uintptr_t GdiplusVersion; void *DebugEventCallback; int SuppressBackgroundThread, SuppressExternalCodecs; } GdiplusStartupInput;
extern int GdiplusStartup(uintptr_t *token, const GdiplusStartupInput *input, void *output);
extern int GdipLoadImageFromFile(const uint16_t *file, GpImage **image);
extern int GdipDisposeImage(GpImage *image);
extern int GdipCloneImage(GpImage *image, GpImage **clone);
extern int GdipGetImageWidth(GpImage *image, uint32_t *w);
extern int GdipGetImageHeight(GpImage *image, uint32_t *h);
extern int GdipGetImageRawFormat(GpImage *image, GUID *format);
extern int GdipImageGetFrameCount(GpImage *image, const GUID *dimension, uint32_t *count);
extern int GdipImageSelectActiveFrame(GpImage *image, const GUID *dimension, uint32_t index);
extern int GdipGetImageThumbnail(GpImage *image, uint32_t w, uint32_t h, GpImage **thumb, void *cb, void *data);
extern int GdipBitmapGetPixel(GpImage *bitmap, int x, int y, uint32_t *argb);
static const GUID FramePage = { 0x7462dc86, 0x6180, 0x4c7e, { 0x8e, 0x3f, 0xee, 0x73, 0x33, 0xa7, 0xa4, 0x83 } };

/* ---- the structures the managed code passes (Structs.cs) ---- */
typedef struct { int32_t Number; char Message[1024]; } ErrorInfo;
typedef struct {
	int32_t ID, OpMask;
	char Filename[2084], Descriptor[1024], PdfPassword[260];
	int32_t PageNum, PageCount, Type, Status, ErrorNumber;
	char ErrorDescription[260];
} ItemInfo;
typedef struct { uint16_t Year, Month, DayOfWeek, Day, Hour, Minute, Second, Milliseconds; } SystemTime;
typedef struct {
	char FilterName[260], FilenamePattern[2084];
	int32_t Type, Comparison;
	SystemTime FileDate;
	int32_t FileSize, Enabled, MatchAppliesToDirectory, CaseSensitive, IncludeParentDirectory, IncludeSubDirectory, IncludeHidden;
} FilterItemInfo;
typedef void (*EventCallback)(int type, void *dummy, void *info);
typedef int32_t (*DesignRunProc)(void *user);

/* Enum values as Enums.cs and ThumbnailXpressEvents.EventType give them. */
enum { T_UNKNOWN, T_PARENT, T_SUBDIR, T_BMP, T_GIF, T_JPEG, T_PNG, T_TIFF, T_ICO, T_CAD };
enum { S_NOTVALIDATED, S_PENDING, S_COMPLETE, S_CANCELED, S_CORRUPT };
enum { F_NAME, F_SIZE, F_DATE };
enum { C_EQ, C_NE, C_LT, C_LE, C_GT, C_GE };
enum { EV_SELECT = 0, EV_PAINT, EV_COMPLETE, EV_ERROR, EV_STREAM };
#define OP_LOADFROMMEMORY 1
/* Error numbers of the engine. */
enum { E_VALUE = 16002, E_INDEX = 16003, E_FILE = 16004, E_IMAGE = 16005, E_ITEM = 16006, E_FILTER = 16007, E_NODATA = 16008, E_UNSUPPORTED = 16009 };

#define VIEW_W 200
#define VIEW_H 200

typedef struct {
	ItemInfo info;
	uint8_t *data; int len;   /* a stream item's bytes, dropped once its thumbnail is made */
	GpImage *thumb;
} Item;

typedef struct {
	int back, textBack, selectBack, fore, spacingColor, borderColor;
	int border, cellW, cellH, hSpace, vSpace, borderW, margin[4];
	int descAlign, descDisplay, errorAction, logLevel, debug, maxBitDepth, threads, scrollDir;
	int defaultIcon, hourglass, durationThreshold, hungThreshold, preserveBlack, cameraRaw;
	int dblClick, interDrag, intraDrag, dragSource, dropTarget, selectionMode, cacheLimit, evalMode, ixEdition, scrollBar;
	char debugLog[260], ftpUser[260], ftpPassword[260], proxy[260], pdfPassword[260], face[32];
	int font[13];
	Item *items; int count, cap;
	int *sel; int nsel;
	FilterItemInfo *filters; int nfilters, filterSerial;
	EventCallback cb; int events[11];
	void *hwnd; int updating, topRow;
} Engine;

static DesignRunProc designRun;
static void *designUser;

/* ---- helpers ---- */
static int fail(ErrorInfo *e, int number, const char *message)
{
	if (e) { e->Number = number; snprintf(e->Message, sizeof e->Message, "%s", message); }
	return 0;
}

static void copy(char *dst, size_t size, const char *src)
{
	snprintf(dst, size, "%s", src ? src : "");
}

static void put(char *dst, int size, const char *src)
{
	if (dst && size > 0) copy(dst, (size_t)size, src);
}

/* A BSTR (UTF-16) as UTF-8, malloc'ed. */
static char *bstr(const uint16_t *s)
{
	size_t n = 0, o = 0;
	while (s && s[n]) n++;
	char *r = malloc(n * 3 + 1);
	for (size_t i = 0; i < n; i++) {
		uint32_t c = s[i];
		if (c >= 0xd800 && c < 0xdc00 && i + 1 < n) c = 0x10000 + ((c - 0xd800) << 10) + (s[++i] - 0xdc00);
		if (c < 0x80) r[o++] = (char)c;
		else if (c < 0x800) { r[o++] = (char)(0xc0 | c >> 6); r[o++] = (char)(0x80 | (c & 0x3f)); }
		else if (c < 0x10000) { r[o++] = (char)(0xe0 | c >> 12); r[o++] = (char)(0x80 | ((c >> 6) & 0x3f)); r[o++] = (char)(0x80 | (c & 0x3f)); }
		else { r[o++] = (char)(0xf0 | c >> 18); r[o++] = (char)(0x80 | ((c >> 12) & 0x3f)); r[o++] = (char)(0x80 | ((c >> 6) & 0x3f)); r[o++] = (char)(0x80 | (c & 0x3f)); }
	}
	r[o] = 0;
	return r;
}

/* UTF-8 to UTF-16 for libgdiplus (characters of the basic plane). */
static uint16_t *wide(const char *s)
{
	size_t n = strlen(s), o = 0;
	uint16_t *r = malloc((n + 1) * sizeof *r);
	for (size_t i = 0; i < n;) {
		unsigned char c = (unsigned char)s[i];
		if (c < 0x80) { r[o++] = c; i++; }
		else if (c < 0xe0 && i + 1 < n) { r[o++] = (uint16_t)((c & 0x1f) << 6 | (s[i + 1] & 0x3f)); i += 2; }
		else if (i + 2 < n) { r[o++] = (uint16_t)((c & 0x0f) << 12 | (s[i + 1] & 0x3f) << 6 | (s[i + 2] & 0x3f)); i += (c < 0xf0) ? 3 : 4; }
		else break;
	}
	r[o] = 0;
	return r;
}

static void fire(Engine *e, int type, void *info)
{
	int slot = type >= 100 ? type - 95 : type;
	if (e->cb && slot >= 0 && slot < 11 && e->events[slot]) e->cb(type, NULL, info);
}

static int indexOfId(Engine *e, int uid)
{
	for (int i = 0; i < e->count; i++) if (e->items[i].info.ID == uid) return i;
	return -1;
}

static Item *byId(Engine *e, int uid, ErrorInfo *err)
{
	int i = indexOfId(e, uid);
	if (i < 0) { fail(err, E_ITEM, "No item has this unique ID."); return NULL; }
	return &e->items[i];
}

/* ---- decoding ---- */
/* Loads the item's picture, from its stream bytes or its file; the page is selected. */
static GpImage *load(const ItemInfo *info, const uint8_t *data, int len, int *pages, int *type, int *errNum, const char **errMsg)
{
	GpImage *img = NULL;
	int status;
	if (info->OpMask & OP_LOADFROMMEMORY) {
		char path[] = "/tmp/tnstreamXXXXXX";
		int fd = mkstemp(path);
		if (fd < 0 || write(fd, data, (size_t)len) != len) { if (fd >= 0) { close(fd); unlink(path); } *errNum = E_FILE; *errMsg = "Cannot buffer the stream."; return NULL; }
		close(fd);
		uint16_t *w = wide(path);
		status = GdipLoadImageFromFile(w, &img);
		free(w);
		unlink(path);
	} else {
		struct stat st;
		if (stat(info->Filename, &st) != 0) { *errNum = E_FILE; *errMsg = "The file cannot be found."; return NULL; }
		uint16_t *w = wide(info->Filename);
		status = GdipLoadImageFromFile(w, &img);
		free(w);
	}
	if (status != 0 || !img) { *errNum = E_IMAGE; *errMsg = "The file is not a picture that can be read."; return NULL; }
	uint32_t frames = 1;
	if (GdipImageGetFrameCount(img, &FramePage, &frames) != 0 || frames < 1) frames = 1;
	*pages = (int)frames;
	GUID fmt;
	*type = T_UNKNOWN;
	if (GdipGetImageRawFormat(img, &fmt) == 0) {
		switch (fmt.Data1) {
		case 0xb96b3cab: *type = T_BMP; break;
		case 0xb96b3cae: *type = T_JPEG; break;
		case 0xb96b3caf: *type = T_PNG; break;
		case 0xb96b3cb0: *type = T_GIF; break;
		case 0xb96b3cb1: *type = T_TIFF; break;
		case 0xb96b3cb5: *type = T_ICO; break;
		}
	}
	int page = info->PageNum < 1 ? 1 : info->PageNum;
	if (page > (int)frames || (frames > 1 && GdipImageSelectActiveFrame(img, &FramePage, (uint32_t)(page - 1)) != 0)) {
		GdipDisposeImage(img);
		*errNum = E_INDEX; *errMsg = "The file has no such page.";
		return NULL;
	}
	return img;
}

/* The thumbnail, fitted into w x h with the aspect ratio kept. */
static GpImage *fit(GpImage *img, int w, int h)
{
	uint32_t iw = 1, ih = 1;
	GdipGetImageWidth(img, &iw);
	GdipGetImageHeight(img, &ih);
	double s = (double)w / iw < (double)h / ih ? (double)w / iw : (double)h / ih;
	uint32_t tw = (uint32_t)(iw * s + 0.5), th = (uint32_t)(ih * s + 0.5);
	GpImage *t = NULL;
	GdipGetImageThumbnail(img, tw ? tw : 1, th ? th : 1, &t, NULL, NULL);
	return t;
}

/* Makes the item's thumbnail (asking for a stream item's data when it has none) and reports it. */
static void generate(Engine *e, int uid)
{
	int i = indexOfId(e, uid);
	if (i < 0) return;
	Item *it = &e->items[i];
	if (it->info.Type == T_PARENT || it->info.Type == T_SUBDIR) { it->info.Status = S_COMPLETE; return; }
	if ((it->info.OpMask & OP_LOADFROMMEMORY) && !it->data) {
		int32_t request = uid;
		fire(e, EV_STREAM, &request);
		if ((i = indexOfId(e, uid)) < 0) return;
		it = &e->items[i];
	}
	int errNum = 0, pages = 1, type = T_UNKNOWN;
	const char *errMsg = "";
	GpImage *img = NULL;
	if ((it->info.OpMask & OP_LOADFROMMEMORY) && !it->data) { errNum = E_NODATA; errMsg = "No data was given for the stream item."; }
	else img = load(&it->info, it->data, it->len, &pages, &type, &errNum, &errMsg);
	if (!img) {
		it->info.Status = S_CORRUPT;
		it->info.ErrorNumber = errNum;
		copy(it->info.ErrorDescription, sizeof it->info.ErrorDescription, errMsg);
		struct { int32_t index, number; char message[1024]; } info = { i, errNum, "" };
		copy(info.message, sizeof info.message, errMsg);
		fire(e, EV_ERROR, &info);
		return;
	}
	it->info.PageCount = pages;
	it->info.Type = type;
	if (it->thumb) GdipDisposeImage(it->thumb);
	it->thumb = fit(img, e->cellW, e->cellH);
	GdipDisposeImage(img);
	free(it->data);
	it->data = NULL;
	it->len = 0;
	it->info.Status = S_COMPLETE;
	it->info.ErrorNumber = 0;
	it->info.ErrorDescription[0] = 0;
	int32_t index = i;
	fire(e, EV_COMPLETE, &index);
}

static void generatePending(Engine *e)
{
	for (int i = 0; i < e->count && !e->updating; i++)
		if (e->items[i].info.Status == S_PENDING) generate(e, e->items[i].info.ID);
}

static void dropThumbs(Engine *e)
{
	for (int i = 0; i < e->count; i++)
		if (e->items[i].thumb) { GdipDisposeImage(e->items[i].thumb); e->items[i].thumb = NULL; }
}

/* ---- lifetime ---- */
EXPORT int TN_DesignRun(int32_t id, DesignRunProc proc, void *user)
{
	(void)id;
	designRun = proc;
	designUser = user;
	return 1;
}

EXPORT int TN_Initialize(void **id, void **peg, void *hwnd, const char *componentDll, ErrorInfo *err)
{
	static uintptr_t token;
	(void)componentDll;
	if (!token) {
		GdiplusStartupInput in = { 1, NULL, 0, 0 };
		GdiplusStartup(&token, &in, NULL);
	}
	Engine *e = calloc(1, sizeof *e);
	if (!e) return fail(err, E_VALUE, "Out of memory.");
	e->back = 0xffffff; e->textBack = 0xffffff; e->selectBack = 0xff9933; e->spacingColor = 0xffffff;
	e->cellW = 80; e->cellH = 80; e->hSpace = 5; e->vSpace = 5; e->borderW = 1;
	e->border = 1; e->descDisplay = 1; e->descAlign = 1; e->maxBitDepth = 24; e->threads = 4;
	e->defaultIcon = 1; e->hourglass = 1; e->durationThreshold = 1000; e->hungThreshold = 10000;
	e->dblClick = 1; e->selectionMode = 1; e->cacheLimit = 102400; e->scrollBar = 1;
	for (int i = 0; i < 4; i++) e->margin[i] = 5;
	e->hwnd = hwnd;
	*id = e;
	*peg = e;
	return 1;
}

EXPORT int TN_Shutdown(Engine *e)
{
	if (!e) return 0;
	e->cb = NULL;
	return 1;
}

EXPORT int TN_Destroy(Engine *e)
{
	if (!e) return 0;
	dropThumbs(e);
	for (int i = 0; i < e->count; i++) free(e->items[i].data);
	free(e->items); free(e->sel); free(e->filters); free(e);
	return 1;
}

EXPORT int TN_SetWindow(Engine *e, void *hwnd, ErrorInfo *err)
{
	if (!e) return fail(err, E_VALUE, "No engine.");
	e->hwnd = hwnd;
	return 1;
}

EXPORT int TN_SetEventCallback(Engine *e, void *dummy, EventCallback cb)
{
	(void)dummy;
	if (!e) return 0;
	e->cb = cb;
	return 1;
}

EXPORT int TN_EnableEvent(Engine *e, int type, int on)
{
	int slot = type >= 100 ? type - 95 : type;
	if (!e || slot < 0 || slot >= 11) return 0;
	e->events[slot] = on != 0;
	return 1;
}

/* ---- settings ---- */
#define GET(name, field) EXPORT int TN_Get##name(Engine *e, int *v) { if (!e) return 0; *v = e->field; return 1; }
#define SET(name, field) EXPORT int TN_Set##name(Engine *e, int v) { if (!e) return 0; e->field = v; return 1; }
#define SETE(name, field, lo, hi) EXPORT int TN_Set##name(Engine *e, int v, ErrorInfo *err) { \
	if (!e) return fail(err, E_VALUE, "No engine."); \
	if (v < (lo) || v > (hi)) return fail(err, E_VALUE, "Invalid value for " #name "."); \
	e->field = v; return 1; }
#define GETSET(name, field) GET(name, field) SET(name, field)
#define GETSETE(name, field, lo, hi) GET(name, field) SETE(name, field, lo, hi)
#define GETS(name, field) EXPORT int TN_Get##name(Engine *e, char *v, int size) { if (!e) return 0; put(v, size, e->field); return 1; }
#define SETS(name, field) EXPORT int TN_Set##name(Engine *e, const char *v, ErrorInfo *err) { \
	if (!e) return fail(err, E_VALUE, "No engine."); \
	if (v && strlen(v) >= sizeof e->field) return fail(err, E_VALUE, "The " #name " is too long."); \
	copy(e->field, sizeof e->field, v); return 1; }

SET(BackgroundColor, back)
GETSET(TextBackgroundColor, textBack)
GETSET(SelectBackgroundColor, selectBack)
SET(ForeColor, fore)
GETSET(CellSpacingColor, spacingColor)
GETSET(CellBorderColor, borderColor)
GETSETE(BorderStyle, border, 0, 2)
GETSETE(CellHorizontalSpacing, hSpace, 0, 1000)
GETSETE(CellVerticalSpacing, vSpace, 0, 1000)
GETSETE(CellBorderWidth, borderW, 0, 100)
GETSETE(LeftMargin, margin[0], 0, 1000)
GETSETE(TopMargin, margin[1], 0, 1000)
GETSETE(RightMargin, margin[2], 0, 1000)
GETSETE(BottomMargin, margin[3], 0, 1000)
GETSETE(DescriptorAlignment, descAlign, 0, 2)
GETSETE(DescriptorDisplay, descDisplay, 0, 3)
GETSETE(ErrorAction, errorAction, 0, 2)
GETSETE(LoggingLevel, logLevel, 0, 2)
GETSETE(MaxThreadCount, threads, 1, 32)
GETSETE(ScrollDirection, scrollDir, 0, 1)
GETSETE(RequestDurationThreshold, durationThreshold, 0, 0x7fffffff)
GETSETE(HungRequestTimeoutThreshold, hungThreshold, 0, 0x7fffffff)
GETSETE(CacheMemoryLimit, cacheLimit, 0, 0x7fffffff)
GETSET(DebugLogging, debug)
GETSET(EnableDefaultIcon, defaultIcon)
GETSET(ShowHourglass, hourglass)
GETSET(PreserveBlackEnabled, preserveBlack)
GETSET(CameraRawEnabled, cameraRaw)
GETSET(DblClickDirDrillDown, dblClick)
GETSET(EnableInterComponentInternalDragDrop, interDrag)
GETSET(EnableIntraComponentInternalDragDrop, intraDrag)
GETSET(EnableAsDragSourceForExternalDragDrop, dragSource)
GETSET(EnableAsDropTargetForExternalDragDrop, dropTarget)
GETSET(EvalMode, evalMode)
GET(IXEdition, ixEdition)
GET(SelectionMode, selectionMode)
GETS(DebugLogFilename, debugLog)
GETS(FTPUserName, ftpUser) SETS(FTPUserName, ftpUser)
GETS(FTPPassword, ftpPassword) SETS(FTPPassword, ftpPassword)
GETS(ProxyServer, proxy) SETS(ProxyServer, proxy)
GETS(PDFPassword, pdfPassword) SETS(PDFPassword, pdfPassword)
GET(CellWidth, cellW)
GET(CellHeight, cellH)
GET(MaxBitDepth, maxBitDepth)

EXPORT int TN_SetIXEdition(Engine *e, int v)
{
	if (!e || v < 0 || v > 2) return 0;
	e->ixEdition = v;
	return 1;
}

EXPORT int TN_SetSelectionMode(Engine *e, int v, ErrorInfo *err)
{
	if (!e || v < 0 || v > 3) return fail(err, E_VALUE, "Invalid value for SelectionMode.");
	e->selectionMode = v;
	if (v == 0 && e->nsel) { e->nsel = 0; fire(e, EV_SELECT, NULL); }
	else if (v == 1 && e->nsel > 1) { e->nsel = 1; fire(e, EV_SELECT, NULL); }
	return 1;
}

EXPORT int TN_SetDebugLogFilename(Engine *e, const char *v)
{
	if (!e || (v && strlen(v) >= sizeof e->debugLog)) return 0;
	copy(e->debugLog, sizeof e->debugLog, v);
	return 1;
}

/* A new cell size or bit depth makes every cached thumbnail stale. */
static int cellSize(Engine *e, int *field, int v, ErrorInfo *err)
{
	if (!e || v < 1 || v > 4096) return fail(err, E_VALUE, "Invalid cell size.");
	if (*field != v) { *field = v; dropThumbs(e); }
	return 1;
}

EXPORT int TN_SetCellWidth(Engine *e, int v, ErrorInfo *err) { return cellSize(e, e ? &e->cellW : NULL, v, err); }
EXPORT int TN_SetCellHeight(Engine *e, int v, ErrorInfo *err) { return cellSize(e, e ? &e->cellH : NULL, v, err); }

EXPORT int TN_SetMaxBitDepth(Engine *e, int v, ErrorInfo *err)
{
	if (!e || (v != 1 && v != 4 && v != 8 && v != 16 && v != 24 && v != 32)) return fail(err, E_VALUE, "Invalid value for MaxBitDepth.");
	if (e->maxBitDepth != v) { e->maxBitDepth = v; dropThumbs(e); }
	return 1;
}

EXPORT int TN_SetFont(Engine *e, int height, int width, int escapement, int orientation, int weight, int italic, int underline,
	int strikeOut, int charSet, int outPrecision, int clipPrecision, int quality, int pitchAndFamily, const char *face)
{
	if (!e) return 0;
	int f[13] = { height, width, escapement, orientation, weight, italic, underline, strikeOut, charSet, outPrecision, clipPrecision, quality, pitchAndFamily };
	memcpy(e->font, f, sizeof f);
	copy(e->face, sizeof e->face, face);
	return 1;
}

EXPORT int TN_CacheClearAll(Engine *e)
{
	if (!e) return 0;
	dropThumbs(e);
	return 1;
}

/* ---- the view: a grid of cells over the control's client area ---- */
static int pitchX(Engine *e) { return e->cellW + 2 * e->borderW + e->hSpace; }
static int pitchY(Engine *e) { return e->cellH + 2 * e->borderW + e->vSpace; }
static int across(int size, int pitch, int m1, int m2) { int n = (size - m1 - m2) / pitch; return n < 1 ? 1 : n; }
static int cols(Engine *e) { return across(VIEW_W, pitchX(e), e->margin[0], e->margin[2]); }
static int rows(Engine *e) { return across(VIEW_H, pitchY(e), e->margin[1], e->margin[3]); }
/* Items per line along the scroll, and lines shown. */
static int perLine(Engine *e) { return e->scrollDir ? rows(e) : cols(e); }
static int linesShown(Engine *e) { return e->scrollDir ? cols(e) : rows(e); }
static void clampTop(Engine *e)
{
	int lines = (e->count + perLine(e) - 1) / perLine(e), max = lines - linesShown(e);
	if (e->topRow > max) e->topRow = max;
	if (e->topRow < 0) e->topRow = 0;
}

EXPORT int TN_GetDisplayRect(Engine *e, int *l, int *t, int *r, int *b)
{
	*l = *t = *r = *b = 0;
	if (!e) return 1; /* read while the control is being built, before TN_Initialize */
	*l = e->margin[0]; *t = e->margin[1]; *r = VIEW_W - e->margin[2]; *b = VIEW_H - e->margin[3];
	return 1;
}

EXPORT int TN_GetVisibleColumnCount(Engine *e, int *v) { if (!e) return 0; *v = cols(e); return 1; }
EXPORT int TN_GetVisibleRowCount(Engine *e, int *v) { if (!e) return 0; *v = rows(e); return 1; }

EXPORT int TN_GetTopVisibleItem(Engine *e, int *v)
{
	if (!e) return 0;
	*v = e->count ? e->topRow * perLine(e) : -1;
	return 1;
}

EXPORT int TN_GetItemRect(Engine *e, int index, int *l, int *t, int *r, int *b, ErrorInfo *err)
{
	if (!e || index < 0 || index >= e->count) return fail(err, E_INDEX, "Item index out of range.");
	int line = index / perLine(e) - e->topRow, pos = index % perLine(e);
	int c = e->scrollDir ? line : pos, row = e->scrollDir ? pos : line;
	*l = e->margin[0] + c * pitchX(e);
	*t = e->margin[1] + row * pitchY(e);
	*r = *l + e->cellW + 2 * e->borderW;
	*b = *t + e->cellH + 2 * e->borderW;
	return 1;
}

EXPORT int TN_GetItemIndexFromPoint(Engine *e, int x, int y, int *index, ErrorInfo *err)
{
	if (!e) return fail(err, E_VALUE, "No engine.");
	*index = -1;
	x -= e->margin[0]; y -= e->margin[1];
	if (x < 0 || y < 0 || x % pitchX(e) >= e->cellW + 2 * e->borderW || y % pitchY(e) >= e->cellH + 2 * e->borderW) return 1;
	int c = x / pitchX(e), row = y / pitchY(e);
	if (c >= cols(e) || row >= rows(e)) return 1;
	int line = (e->scrollDir ? c : row) + e->topRow, pos = e->scrollDir ? row : c;
	int i = line * perLine(e) + pos;
	if (i < e->count) *index = i;
	return 1;
}

EXPORT int TN_EnsureVisible(Engine *e, int index, ErrorInfo *err)
{
	if (!e || index < 0 || index >= e->count) return fail(err, E_INDEX, "Item index out of range.");
	int line = index / perLine(e);
	if (line < e->topRow) e->topRow = line;
	else if (line >= e->topRow + linesShown(e)) e->topRow = line - linesShown(e) + 1;
	return 1;
}

/* ScrollItemsType: 0 to an item, 1 by pixels, 2 by pages. */
EXPORT int TN_Scroll(Engine *e, int type, int value, ErrorInfo *err)
{
	if (!e) return fail(err, E_VALUE, "No engine.");
	if (type == 0) {
		if (value < 0 || value >= e->count) return fail(err, E_INDEX, "Item index out of range.");
		e->topRow = value / perLine(e);
	} else if (type == 1) e->topRow += value / (e->scrollDir ? pitchX(e) : pitchY(e));
	else if (type == 2) e->topRow += value * linesShown(e);
	else return fail(err, E_VALUE, "Invalid value for ScrollItemsType.");
	clampTop(e);
	return 1;
}

EXPORT int TN_ShowScrollBar(Engine *e, int show, ErrorInfo *err)
{
	if (!e) return fail(err, E_VALUE, "No engine.");
	e->scrollBar = show;
	return 1;
}

EXPORT int TN_BeginUpdate(Engine *e) { if (!e) return 0; e->updating++; return 1; }

EXPORT int TN_EndUpdate(Engine *e)
{
	if (!e || !e->updating) return 0;
	if (--e->updating == 0) generatePending(e);
	return 1;
}

/* Cancels the thumbnails still to be made. */
EXPORT int TN_Cancel(Engine *e)
{
	if (!e) return 0;
	for (int i = 0; i < e->count; i++)
		if (e->items[i].info.Status == S_PENDING) e->items[i].info.Status = S_CANCELED;
	return 1;
}

EXPORT int TN_ResetCanceledItem(Engine *e, int index, ErrorInfo *err)
{
	if (!e) return fail(err, E_VALUE, "No engine.");
	if (index < -1 || index >= e->count) return fail(err, E_INDEX, "Item index out of range.");
	for (int i = 0; i < e->count; i++)
		if ((index == -1 || index == i) && e->items[i].info.Status == S_CANCELED) e->items[i].info.Status = S_PENDING;
	generatePending(e);
	return 1;
}

/* ---- items ---- */
/* The library keeps item tags in one process-wide table keyed by item ID, so IDs are unique across every engine. */
static int nextItemId = 1;

static int insertItem(Engine *e, int index, const ItemInfo *info, const uint8_t *data, int len)
{
	if (e->count == e->cap) {
		e->cap = e->cap ? e->cap * 2 : 16;
		e->items = realloc(e->items, (size_t)e->cap * sizeof *e->items);
	}
	if (index < 0 || index > e->count) index = e->count;
	memmove(&e->items[index + 1], &e->items[index], (size_t)(e->count - index) * sizeof *e->items);
	Item *it = &e->items[index];
	memset(it, 0, sizeof *it);
	it->info = *info;
	it->info.ID = __sync_fetch_and_add(&nextItemId, 1);
	it->info.Status = (it->info.Type == T_PARENT || it->info.Type == T_SUBDIR) ? S_COMPLETE : S_PENDING;
	if (data && len > 0) { it->data = malloc((size_t)len); memcpy(it->data, data, (size_t)len); it->len = len; }
	e->count++;
	return index;
}

static void fillPageCount(ItemInfo *info, const uint8_t *data, int len)
{
	int pages = 1, type, errNum;
	const char *msg;
	ItemInfo first = *info;
	first.PageNum = 1;
	GpImage *img = load(&first, data, len, &pages, &type, &errNum, &msg);
	if (img) { GdipDisposeImage(img); info->PageCount = pages; info->Type = type; }
}

EXPORT int TN_GetItemCount(Engine *e, int *count) { if (!e) return 0; *count = e->count; return 1; }

EXPORT int TN_GetItem(Engine *e, int index, ItemInfo *io, ErrorInfo *err)
{
	if (!e || index < 0 || index >= e->count) return fail(err, E_INDEX, "Item index out of range.");
	*io = e->items[index].info;
	return 1;
}

EXPORT int TN_GetItemFromID(Engine *e, int uid, ItemInfo *io, ErrorInfo *err)
{
	Item *it = e ? byId(e, uid, err) : NULL;
	if (!it) return 0;
	*io = it->info;
	return 1;
}

EXPORT int TN_IsItemIDValid(Engine *e, int uid, int *valid)
{
	if (!e) return 0;
	*valid = indexOfId(e, uid) >= 0;
	return 1;
}

static int findItem(Engine *e, const ItemInfo *io)
{
	if (io->ID) return indexOfId(e, io->ID);
	for (int i = 0; i < e->count; i++)
		if (!strcmp(e->items[i].info.Filename, io->Filename) && e->items[i].info.PageNum == io->PageNum) return i;
	return -1;
}

EXPORT int TN_GetItemIndex(Engine *e, const ItemInfo *io, int *index, ErrorInfo *err)
{
	if (!e) return fail(err, E_VALUE, "No engine.");
	*index = findItem(e, io);
	return 1;
}

EXPORT int TN_AddItem(Engine *e, int index, ItemInfo *io, int verify, int *newIndex, const uint8_t *data, int len, ErrorInfo *err)
{
	if (!e) return fail(err, E_VALUE, "No engine.");
	if (index < -1 || index > e->count) return fail(err, E_INDEX, "Item index out of range.");
	struct stat st;
	int memory = io->OpMask & OP_LOADFROMMEMORY;
	if (!memory && stat(io->Filename, &st) != 0) return fail(err, E_FILE, "The file cannot be found.");
	if (verify && !memory && io->Type != T_PARENT && io->Type != T_SUBDIR) {
		int pages, type, errNum;
		const char *msg;
		GpImage *img = load(io, NULL, 0, &pages, &type, &errNum, &msg);
		if (!img) return fail(err, errNum, msg);
		GdipDisposeImage(img);
	}
	if (io->PageNum < 0) io->PageNum = 1;
	*newIndex = insertItem(e, index, io, data, len);
	*io = e->items[*newIndex].info;
	generatePending(e);
	return 1;
}

EXPORT int TN_AddFileItems(Engine *e, const uint16_t *file, int position, int expand, int *added, ErrorInfo *err)
{
	if (!e) return fail(err, E_VALUE, "No engine.");
	if (position < -1 || position > e->count) return fail(err, E_INDEX, "Item index out of range.");
	char *name = bstr(file);
	struct stat st;
	if (stat(name, &st) != 0 || S_ISDIR(st.st_mode)) { free(name); return fail(err, E_FILE, "The file cannot be found."); }
	ItemInfo info;
	memset(&info, 0, sizeof info);
	copy(info.Filename, sizeof info.Filename, name);
	free(name);
	info.PageCount = -1;
	fillPageCount(&info, NULL, 0);
	int pages = expand && info.PageCount > 1 ? info.PageCount : 1;
	for (int p = 1; p <= pages; p++) {
		info.PageNum = p;
		insertItem(e, position < 0 ? -1 : position + p - 1, &info, NULL, 0);
	}
	*added = pages;
	generatePending(e);
	return 1;
}

EXPORT int TN_RemoveItemByIndex(Engine *e, int index, ErrorInfo *err)
{
	if (!e || index < 0 || index >= e->count) return fail(err, E_INDEX, "Item index out of range.");
	Item *it = &e->items[index];
	int uid = it->info.ID, wasSelected = 0;
	if (it->thumb) GdipDisposeImage(it->thumb);
	free(it->data);
	memmove(it, it + 1, (size_t)(e->count - index - 1) * sizeof *it);
	e->count--;
	for (int i = 0; i < e->nsel; i++)
		if (e->sel[i] == uid) { memmove(&e->sel[i], &e->sel[i + 1], (size_t)(e->nsel - i - 1) * sizeof *e->sel); e->nsel--; wasSelected = 1; break; }
	clampTop(e);
	if (wasSelected) fire(e, EV_SELECT, NULL);
	return 1;
}

EXPORT int TN_RemoveItem(Engine *e, ItemInfo *io, int *removed, ErrorInfo *err)
{
	if (!e) return fail(err, E_VALUE, "No engine.");
	int i = findItem(e, io);
	if (i < 0) return fail(err, E_ITEM, "The item is not in the list.");
	*removed = i;
	return TN_RemoveItemByIndex(e, i, err);
}

EXPORT int TN_ClearItems(Engine *e)
{
	if (!e) return 0;
	dropThumbs(e);
	for (int i = 0; i < e->count; i++) free(e->items[i].data);
	e->count = 0;
	e->topRow = 0;
	if (e->nsel) { e->nsel = 0; fire(e, EV_SELECT, NULL); }
	return 1;
}

/* Makes every thumbnail again from its source; reports whether any item's state changed. */
EXPORT int TN_RefreshItems(Engine *e, int *changed, int *total, ErrorInfo *err)
{
	if (!e) return fail(err, E_VALUE, "No engine.");
	*changed = 0;
	for (int i = 0; i < e->count; i++) {
		ItemInfo *info = &e->items[i].info;
		if (info->Type == T_PARENT || info->Type == T_SUBDIR) continue;
		int before = info->Status, type = info->Type;
		if (before == S_CANCELED) continue;
		info->Status = S_PENDING;
		if (!e->updating) generate(e, info->ID);
		if (i < e->count && (e->items[i].info.Status != before || e->items[i].info.Type != type)) *changed = 1;
	}
	*total = e->count;
	return 1;
}

EXPORT int TN_EnumeratorLockItemList(Engine *e) { return e != NULL; }
EXPORT int TN_EnumeratorUnlockItemList(Engine *e) { return e != NULL; }
EXPORT int TN_EnumeratorLockSelectedItemList(Engine *e) { return e != NULL; }
EXPORT int TN_EnumeratorUnlockSelectedItemList(Engine *e) { return e != NULL; }
EXPORT int TN_EnumeratorLockFilterList(Engine *e) { return e != NULL; }
EXPORT int TN_EnumeratorUnlockFilterList(Engine *e) { return e != NULL; }

/* ---- one item ---- */
EXPORT int TN_GetItemPage(Engine *e, int uid, int *page, ErrorInfo *err)
{
	Item *it = e ? byId(e, uid, err) : NULL;
	if (!it) return 0;
	*page = it->info.PageNum;
	return 1;
}

/* A new page or file makes the item's thumbnail again. */
static void changed(Engine *e, Item *it, ItemInfo *io)
{
	int uid = it->info.ID;
	if (it->thumb) { GdipDisposeImage(it->thumb); it->thumb = NULL; }
	it->info.Status = S_PENDING;
	if (!e->updating) generate(e, uid);
	if ((it = byId(e, uid, NULL)) && io) *io = it->info;
}

EXPORT int TN_SetItemPage(Engine *e, int uid, int page, ItemInfo *io, ErrorInfo *err)
{
	Item *it = e ? byId(e, uid, err) : NULL;
	if (!it) return 0;
	if (page < 1 || (it->info.PageCount > 0 && page > it->info.PageCount)) return fail(err, E_INDEX, "Page out of range.");
	it->info.PageNum = page;
	changed(e, it, io);
	return 1;
}

/* The item's strings: read into the caller's buffer, set from a BSTR. */
#define ITEM_STRING(name) \
EXPORT int TN_GetItem##name(Engine *e, int uid, char *buf, int size, ErrorInfo *err) { \
	Item *it = e ? byId(e, uid, err) : NULL; if (!it) return 0; put(buf, size, it->info.name); return 1; }
ITEM_STRING(Filename)
ITEM_STRING(Descriptor)
ITEM_STRING(PdfPassword)

static void setText(char *field, size_t size, const uint16_t *text)
{
	char *s = bstr(text);
	copy(field, size, s);
	free(s);
}

EXPORT int TN_SetItemFilename(Engine *e, int uid, const uint16_t *name, ItemInfo *io, ErrorInfo *err)
{
	Item *it = e ? byId(e, uid, err) : NULL;
	if (!it) return 0;
	setText(it->info.Filename, sizeof it->info.Filename, name);
	it->info.PageNum = 1;
	it->info.PageCount = -1;
	fillPageCount(&it->info, NULL, 0);
	changed(e, it, io);
	return 1;
}

EXPORT int TN_SetItemDescriptor(Engine *e, int uid, const uint16_t *text, ErrorInfo *err)
{
	Item *it = e ? byId(e, uid, err) : NULL;
	if (!it) return 0;
	setText(it->info.Descriptor, sizeof it->info.Descriptor, text);
	return 1;
}

EXPORT int TN_SetItemPdfPassword(Engine *e, int uid, const uint16_t *text, ItemInfo *io, ErrorInfo *err)
{
	Item *it = e ? byId(e, uid, err) : NULL;
	if (!it) return 0;
	setText(it->info.PdfPassword, sizeof it->info.PdfPassword, text);
	if (io) *io = it->info;
	return 1;
}

/* Items not in the list (uid 0) are answered from the ItemInfo the caller gives. */
EXPORT int TN_GetItemPageCount(Engine *e, int uid, ItemInfo *io, ErrorInfo *err)
{
	if (!e) return fail(err, E_VALUE, "No engine.");
	if (uid) {
		Item *it = byId(e, uid, err);
		if (!it) return 0;
		if (it->info.PageCount < 0) fillPageCount(&it->info, it->data, it->len);
		io->PageCount = it->info.PageCount;
		return 1;
	}
	fillPageCount(io, NULL, 0);
	if (io->PageCount < 0) return fail(err, E_IMAGE, "The file is not a picture that can be read.");
	return 1;
}

EXPORT int TN_GetItemType(Engine *e, int uid, ItemInfo *io, ErrorInfo *err)
{
	if (!e) return fail(err, E_VALUE, "No engine.");
	if (uid) {
		Item *it = byId(e, uid, err);
		if (!it) return 0;
		if (it->info.Type == T_UNKNOWN && it->info.Status != S_CORRUPT) fillPageCount(&it->info, it->data, it->len);
		io->Type = it->info.Type;
		return 1;
	}
	struct stat st;
	if (stat(io->Filename, &st) == 0 && S_ISDIR(st.st_mode)) { io->Type = T_SUBDIR; return 1; }
	fillPageCount(io, NULL, 0);
	return 1;
}

EXPORT int TN_GetItemStatus(Engine *e, int uid, int *status, ErrorInfo *err)
{
	Item *it = e ? byId(e, uid, err) : NULL;
	if (!it) return 0;
	*status = it->info.Status;
	return 1;
}

EXPORT int TN_SetItemLoadFromMemoryBuffer(Engine *e, int uid, const uint8_t *data, int len, ErrorInfo *err)
{
	Item *it = e ? byId(e, uid, err) : NULL;
	if (!it) return 0;
	if (!(it->info.OpMask & OP_LOADFROMMEMORY)) return fail(err, E_VALUE, "The item is not loaded from a stream.");
	free(it->data);
	it->data = malloc(len > 0 ? (size_t)len : 1);
	memcpy(it->data, data, len > 0 ? (size_t)len : 0);
	it->len = len;
	return 1;
}

/* The item's thumbnail, made again when the cache no longer holds it. The caller owns the copy. */
static GpImage *thumbnail(Engine *e, int uid, ItemInfo *io, ErrorInfo *err)
{
	if (!uid) {
		int pages, type, errNum;
		const char *msg;
		GpImage *img = load(io, NULL, 0, &pages, &type, &errNum, &msg);
		if (!img) { fail(err, errNum, msg); return NULL; }
		GpImage *t = fit(img, e->cellW, e->cellH);
		GdipDisposeImage(img);
		return t;
	}
	Item *it = byId(e, uid, err);
	if (!it) return NULL;
	if (!it->thumb && it->info.Status != S_CORRUPT) { generate(e, uid); it = byId(e, uid, err); }
	if (!it) return NULL;
	if (io) *io = it->info;
	if (!it->thumb) { fail(err, it->info.ErrorNumber ? it->info.ErrorNumber : E_IMAGE, it->info.ErrorDescription[0] ? it->info.ErrorDescription : "The item has no thumbnail."); return NULL; }
	GpImage *copyOf = NULL;
	GdipCloneImage(it->thumb, &copyOf);
	return copyOf;
}

EXPORT int TN_GetItemHBitmap(Engine *e, int uid, ItemInfo *io, void **h, ErrorInfo *err)
{
	if (!e) return fail(err, E_VALUE, "No engine.");
	*h = thumbnail(e, uid, io, err);
	return *h != NULL;
}

EXPORT int TN_DisposeOfHBitmap(Engine *e, void *h)
{
	(void)e;
	if (!h) return 0;
	GdipDisposeImage(h);
	return 1;
}

/* A packed DIB (BITMAPINFOHEADER and bottom-up 24-bit rows) in memory the caller frees. */
EXPORT int TN_GetItemHDib(Engine *e, int uid, ItemInfo *io, void **h, ErrorInfo *err)
{
	if (!e) return fail(err, E_VALUE, "No engine.");
	GpImage *t = thumbnail(e, uid, io, err);
	if (!t) { *h = NULL; return 0; }
	uint32_t w = 0, ht = 0;
	GdipGetImageWidth(t, &w);
	GdipGetImageHeight(t, &ht);
	int stride = ((int)w * 3 + 3) & ~3;
	uint8_t *dib = calloc(1, 40 + (size_t)stride * ht);
	int32_t hdr[10] = { 40, (int32_t)w, (int32_t)ht, 1 | (24 << 16), 0, stride * (int32_t)ht, 0, 0, 0, 0 };
	memcpy(dib, hdr, 40);
	for (uint32_t y = 0; y < ht; y++)
		for (uint32_t x = 0; x < w; x++) {
			uint32_t argb = 0;
			GdipBitmapGetPixel(t, (int)x, (int)y, &argb);
			uint8_t *p = dib + 40 + (size_t)(ht - 1 - y) * stride + x * 3;
			p[0] = argb & 0xff; p[1] = (argb >> 8) & 0xff; p[2] = (argb >> 16) & 0xff;
		}
	GdipDisposeImage(t);
	*h = dib;
	return 1;
}

/* ---- selection ---- */
EXPORT int TN_GetSelectedItemCount(Engine *e, int *count) { if (!e) return 0; *count = e->nsel; return 1; }

EXPORT int TN_GetSelectedItem(Engine *e, int index, ItemInfo *io, ErrorInfo *err)
{
	if (!e || index < 0 || index >= e->nsel) return fail(err, E_INDEX, "Selection index out of range.");
	return TN_GetItemFromID(e, e->sel[index], io, err);
}

EXPORT int TN_GetSelectedItemIndex(Engine *e, const ItemInfo *io, int *index, ErrorInfo *err)
{
	if (!e) return fail(err, E_VALUE, "No engine.");
	*index = -1;
	int i = findItem(e, io);
	for (int s = 0; i >= 0 && s < e->nsel; s++) if (e->sel[s] == e->items[i].info.ID) *index = s;
	return 1;
}

EXPORT int TN_AddSelectedItem(Engine *e, int index, ItemInfo *io, int *newIndex, ErrorInfo *err)
{
	if (!e) return fail(err, E_VALUE, "No engine.");
	if (e->selectionMode == 0) return fail(err, E_VALUE, "The selection mode allows no selection.");
	int i = findItem(e, io);
	if (i < 0) return fail(err, E_ITEM, "The item is not in the list.");
	int current;
	TN_GetSelectedItemIndex(e, io, &current, err);
	if (current >= 0) { *newIndex = current; return 1; }
	if (e->selectionMode == 1) e->nsel = 0;
	if (index < 0 || index > e->nsel) index = e->nsel;
	e->sel = realloc(e->sel, (size_t)(e->nsel + 1) * sizeof *e->sel);
	memmove(&e->sel[index + 1], &e->sel[index], (size_t)(e->nsel - index) * sizeof *e->sel);
	e->sel[index] = e->items[i].info.ID;
	e->nsel++;
	*newIndex = index;
	*io = e->items[i].info;
	fire(e, EV_SELECT, NULL);
	return 1;
}

EXPORT int TN_RemoveSelectedItemByIndex(Engine *e, int index, ErrorInfo *err)
{
	if (!e || index < 0 || index >= e->nsel) return fail(err, E_INDEX, "Selection index out of range.");
	memmove(&e->sel[index], &e->sel[index + 1], (size_t)(e->nsel - index - 1) * sizeof *e->sel);
	e->nsel--;
	fire(e, EV_SELECT, NULL);
	return 1;
}

EXPORT int TN_RemoveSelectedItemByUniqueID(Engine *e, int uid, int *removed, ErrorInfo *err)
{
	if (!e) return fail(err, E_VALUE, "No engine.");
	for (int s = 0; s < e->nsel; s++)
		if (e->sel[s] == uid) { *removed = s; return TN_RemoveSelectedItemByIndex(e, s, err); }
	return fail(err, E_ITEM, "The item is not selected.");
}

EXPORT int TN_ClearSelectedItems(Engine *e)
{
	if (!e) return 0;
	if (e->nsel) { e->nsel = 0; fire(e, EV_SELECT, NULL); }
	return 1;
}

/* ---- filters ---- */
static FilterItemInfo *filterNamed(Engine *e, const char *name, ErrorInfo *err)
{
	for (int i = 0; e && name && i < e->nfilters; i++)
		if (!strcmp(e->filters[i].FilterName, name)) return &e->filters[i];
	fail(err, E_FILTER, "No filter has this name.");
	return NULL;
}

/* By name when the caller knows it, else by the whole state. */
static int findFilter(Engine *e, const FilterItemInfo *io)
{
	for (int i = 0; i < e->nfilters; i++) {
		FilterItemInfo f = e->filters[i];
		if (io->FilterName[0]) { if (!strcmp(f.FilterName, io->FilterName)) return i; continue; }
		/* the strings are compared as strings: the bytes after their ends are undefined */
		if (!strcmp(f.FilenamePattern, io->FilenamePattern) && !memcmp(&f.Type, &io->Type, sizeof f - offsetof(FilterItemInfo, Type))) return i;
	}
	return -1;
}

EXPORT int TN_GetFilterCount(Engine *e, int *count) { if (!e) return 0; *count = e->nfilters; return 1; }

EXPORT int TN_GetFilterItem(Engine *e, int index, FilterItemInfo *io, ErrorInfo *err)
{
	if (!e || index < 0 || index >= e->nfilters) return fail(err, E_INDEX, "Filter index out of range.");
	*io = e->filters[index];
	return 1;
}

EXPORT int TN_AddFilterItem(Engine *e, int index, FilterItemInfo *io, int *newIndex, ErrorInfo *err)
{
	if (!e) return fail(err, E_VALUE, "No engine.");
	if (index < -1 || index > e->nfilters) return fail(err, E_INDEX, "Filter index out of range.");
	if (io->FilterName[0] && findFilter(e, io) >= 0) return fail(err, E_VALUE, "A filter with this name is in the list.");
	FilterItemInfo f = *io;
	FilterItemInfo probe;
	while (!f.FilterName[0]) {
		memset(&probe, 0, sizeof probe);
		snprintf(probe.FilterName, sizeof probe.FilterName, "Filter%d", ++e->filterSerial);
		if (findFilter(e, &probe) < 0) copy(f.FilterName, sizeof f.FilterName, probe.FilterName);
	}
	if (index < 0) index = e->nfilters;
	e->filters = realloc(e->filters, (size_t)(e->nfilters + 1) * sizeof *e->filters);
	memmove(&e->filters[index + 1], &e->filters[index], (size_t)(e->nfilters - index) * sizeof f);
	e->filters[index] = f;
	e->nfilters++;
	*newIndex = index;
	return 1;
}

EXPORT int TN_FindFilterItemIndex(Engine *e, FilterItemInfo *io, int *index)
{
	if (!e) return 0;
	*index = findFilter(e, io);
	return 1;
}

EXPORT int TN_RemoveFilterItemByIndex(Engine *e, int index, ErrorInfo *err)
{
	if (!e || index < 0 || index >= e->nfilters) return fail(err, E_INDEX, "Filter index out of range.");
	memmove(&e->filters[index], &e->filters[index + 1], (size_t)(e->nfilters - index - 1) * sizeof *e->filters);
	e->nfilters--;
	return 1;
}

EXPORT int TN_RemoveFilterItem(Engine *e, FilterItemInfo *io, ErrorInfo *err)
{
	if (!e) return fail(err, E_VALUE, "No engine.");
	int i = findFilter(e, io);
	if (i < 0) return fail(err, E_FILTER, "The filter is not in the list.");
	return TN_RemoveFilterItemByIndex(e, i, err);
}

EXPORT int TN_ClearFilters(Engine *e) { if (!e) return 0; e->nfilters = 0; return 1; }

EXPORT int TN_GetFilterName(Engine *e, int index, char *buf, int size, ErrorInfo *err)
{
	if (!e || index < 0 || index >= e->nfilters) return fail(err, E_INDEX, "Filter index out of range.");
	put(buf, size, e->filters[index].FilterName);
	return 1;
}

EXPORT int TN_SetFilterName(Engine *e, const uint16_t *current, const uint16_t *name, ErrorInfo *err)
{
	char *from = bstr(current), *to = bstr(name);
	FilterItemInfo *f = filterNamed(e, from, err);
	int ok = f != NULL;
	if (ok && (!to[0] || (strcmp(from, to) && filterNamed(e, to, NULL)))) ok = fail(err, E_VALUE, "The name is empty or taken.");
	if (ok) copy(f->FilterName, sizeof f->FilterName, to);
	free(from);
	free(to);
	return ok;
}

#define FILTER_INT(name, field, lo, hi) \
EXPORT int TN_GetFilter##name(Engine *e, const char *filter, int *v, ErrorInfo *err) { \
	FilterItemInfo *f = filterNamed(e, filter, err); if (!f) return 0; *v = f->field; return 1; } \
EXPORT int TN_SetFilter##name(Engine *e, const uint16_t *filter, int v, ErrorInfo *err) { \
	char *n = bstr(filter); FilterItemInfo *f = filterNamed(e, n, err); free(n); if (!f) return 0; \
	if (v < (lo) || v > (hi)) return fail(err, E_VALUE, "Invalid value for " #name "."); \
	f->field = v; return 1; }
FILTER_INT(Type, Type, F_NAME, F_DATE)
FILTER_INT(Comparison, Comparison, C_EQ, C_GE)
FILTER_INT(Size, FileSize, 0, 0x7fffffff)
FILTER_INT(CaseSensitive, CaseSensitive, 0, 1)
FILTER_INT(IncludeParentDirectory, IncludeParentDirectory, 0, 1)
FILTER_INT(IncludeSubDirectory, IncludeSubDirectory, 0, 1)
FILTER_INT(IncludeHidden, IncludeHidden, 0, 1)
FILTER_INT(MatchAppliesToDirectory, MatchAppliesToDirectory, 0, 1)
FILTER_INT(Enabled, Enabled, 0, 1)

EXPORT int TN_GetFilterFilenamePattern(Engine *e, const char *filter, char *buf, int size, ErrorInfo *err)
{
	FilterItemInfo *f = filterNamed(e, filter, err);
	if (!f) return 0;
	put(buf, size, f->FilenamePattern);
	return 1;
}

EXPORT int TN_SetFilterFilenamePattern(Engine *e, const uint16_t *filter, const char *pattern, ErrorInfo *err)
{
	char *n = bstr(filter);
	FilterItemInfo *f = filterNamed(e, n, err);
	free(n);
	if (!f) return 0;
	copy(f->FilenamePattern, sizeof f->FilenamePattern, pattern);
	return 1;
}

EXPORT int TN_GetFilterDate(Engine *e, const char *filter, SystemTime *date, ErrorInfo *err)
{
	FilterItemInfo *f = filterNamed(e, filter, err);
	if (!f) return 0;
	*date = f->FileDate;
	return 1;
}

EXPORT int TN_SetFilterDate(Engine *e, const uint16_t *filter, const SystemTime *date, ErrorInfo *err)
{
	char *n = bstr(filter);
	FilterItemInfo *f = filterNamed(e, n, err);
	free(n);
	if (!f) return 0;
	f->FileDate = *date;
	return 1;
}

/* ---- directories ---- */
static int compare(int comparison, double a, double b)
{
	switch (comparison) {
	case C_NE: return a != b;
	case C_LT: return a < b;
	case C_LE: return a <= b;
	case C_GT: return a > b;
	case C_GE: return a >= b;
	default: return a == b;
	}
}

/* A pattern with no wildcard, such as "GIF", stands for that extension. */
static int nameMatches(const char *pattern, const char *name, int caseSensitive)
{
	char p[2100];
	if (!pattern[0]) return 1;
	if (!strpbrk(pattern, "*?[.")) snprintf(p, sizeof p, "*.%s", pattern);
	else copy(p, sizeof p, pattern);
	return fnmatch(p, name, caseSensitive ? 0 : FNM_CASEFOLD) == 0;
}

static int filterPasses(const FilterItemInfo *f, const char *name, const struct stat *st)
{
	if (f->Type == F_SIZE) return compare(f->Comparison, (double)st->st_size, f->FileSize);
	if (f->Type == F_DATE) {
		if (!f->FileDate.Year) return 1;
		struct tm t;
		memset(&t, 0, sizeof t);
		t.tm_year = f->FileDate.Year - 1900; t.tm_mon = f->FileDate.Month - 1; t.tm_mday = f->FileDate.Day;
		t.tm_hour = f->FileDate.Hour; t.tm_min = f->FileDate.Minute; t.tm_sec = f->FileDate.Second; t.tm_isdst = -1;
		return compare(f->Comparison, (double)st->st_mtime, (double)mktime(&t));
	}
	int match = nameMatches(f->FilenamePattern, name, f->CaseSensitive);
	return f->Comparison == C_NE ? !match : match;
}

/* Whether the enabled filters list this entry: every filter for files, those whose match applies
 * to directories for directories; hidden entries and sub-directories only where a filter asks. */
static int listed(Engine *e, const char *name, const struct stat *st, const char *pattern)
{
	int dir = S_ISDIR(st->st_mode), hidden = name[0] == '.', wantHidden = 0, wantSub = 0;
	if (pattern && !dir && fnmatch(pattern, name, FNM_CASEFOLD) != 0) return 0;
	for (int i = 0; i < e->nfilters; i++) {
		const FilterItemInfo *f = &e->filters[i];
		if (!f->Enabled) continue;
		wantHidden |= f->IncludeHidden;
		wantSub |= f->IncludeSubDirectory;
		if ((!dir || f->MatchAppliesToDirectory) && !filterPasses(f, name, st)) return 0;
	}
	if (hidden && !wantHidden) return 0;
	return !dir || wantSub;
}

static int byName(const void *a, const void *b) { return strcmp(*(char *const *)a, *(char *const *)b); }

EXPORT int TN_AddDirectoryItems(Engine *e, const uint16_t *directory, int position, int *added, ErrorInfo *err)
{
	if (!e) return fail(err, E_VALUE, "No engine.");
	if (position < -1 || position > e->count) return fail(err, E_INDEX, "Item index out of range.");
	char *dir = bstr(directory), *pattern = NULL, *slash = strrchr(dir, '/');
	if (slash && strpbrk(slash + 1, "*?")) { pattern = slash + 1; *slash = 0; }
	DIR *d = opendir(dir[0] ? dir : "/");
	if (!d) { free(dir); return fail(err, E_FILE, "The directory cannot be read."); }
	char **names = NULL;
	int n = 0, wantParent = 0;
	for (struct dirent *ent; (ent = readdir(d));) {
		if (!strcmp(ent->d_name, ".") || !strcmp(ent->d_name, "..")) continue;
		names = realloc(names, (size_t)(n + 1) * sizeof *names);
		names[n++] = strdup(ent->d_name);
	}
	closedir(d);
	qsort(names, (size_t)n, sizeof *names, byName);
	for (int i = 0; i < e->nfilters; i++) wantParent |= e->filters[i].Enabled && e->filters[i].IncludeParentDirectory;
	ItemInfo info;
	int at = position, count = 0;
	for (int i = -1; i < n; i++) {
		memset(&info, 0, sizeof info);
		info.PageCount = -1;
		struct stat st;
		if (i < 0) {
			if (!wantParent) continue;
			snprintf(info.Filename, sizeof info.Filename, "%s/..", dir);
			info.Type = T_PARENT;
		} else {
			snprintf(info.Filename, sizeof info.Filename, "%s/%s", dir, names[i]);
			if (stat(info.Filename, &st) != 0 || !listed(e, names[i], &st, pattern)) continue;
			info.Type = S_ISDIR(st.st_mode) ? T_SUBDIR : T_UNKNOWN;
			info.PageNum = info.Type == T_SUBDIR ? 0 : 1;
		}
		insertItem(e, at, &info, NULL, 0);
		if (at >= 0) at++;
		count++;
	}
	for (int i = 0; i < n; i++) free(names[i]);
	free(names);
	free(dir);
	*added = count;
	generatePending(e);
	return 1;
}

/* ---- licensing: no unlock is ever accepted here ---- */
EXPORT int TN_SetRuntimeLicense(Engine *e, int a, int b, int c, int d) { (void)e; (void)a; (void)b; (void)c; (void)d; return 0; }
EXPORT int TN_SetIXLicenseCodes(Engine *e, int a, int b, int c, int d) { (void)e; (void)a; (void)b; (void)c; (void)d; return 0; }
EXPORT int TN_SetPDFLicenseCodes(Engine *e, int a, int b, int c, int d) { (void)e; (void)a; (void)b; (void)c; (void)d; return 0; }
EXPORT int TN_SetWebLicense(Engine *e, const char *licence) { (void)e; (void)licence; return 0; }

/* No licence is held, so there is no serial number to give. */
EXPORT int TN_GetErrorString(Engine *e, char *buf, int size) { if (!e) return 0; put(buf, size, ""); return 1; }
EXPORT int TN_GetPDFXErrorString(Engine *e, char *buf, int size) { if (!e) return 0; put(buf, size, ""); return 1; }

EXPORT int TN_SetPDFWorkerDLL(Engine *e, const char *file, int version, ErrorInfo *err, void *module)
{
	(void)e; (void)file; (void)version; (void)module;
	return fail(err, E_UNSUPPORTED, "This engine reads no PDF files.");
}

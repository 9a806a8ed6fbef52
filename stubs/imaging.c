/*
 * Stand-in for the native ImagXpress imaging engine (Drarivan.ImagXpress10.Common.10.0.21.0.ssm),
 * which cannot be had. It implements the IX_ functions that Drarivan.ImagXpressSdk calls; each
 * returns a Result: 0 for success, 1 an invalid option, 2 an invalid handle, 3 a file that cannot be found, 4 a file
 * that is not a picture it can read.
 *
 * What it does: keeps each workspace's settings (debug, log file, error level, progress percent
 * and whether progress is reported); decodes a picture file with libgdiplus into its own 32 bpp
 * ARGB pixels, row by row, reporting progress every ProgressPercent percent (while reporting is on)
 * and the picture's status (loading, then complete or failed) through the caller's callback.
 * What it does not do: draw (the view draws the pixels it hands out), save, process images,
 * write a debug log, or run a task queue of its own (loading runs on the caller's thread).
 */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>

#define EXPORT __attribute__((visibility("default")))
enum { OK = 0, E_OPTION = 1, E_HANDLE = 2, E_FILE = 3, E_FORMAT = 4 };
enum { EV_PROGRESS = 0, EV_STATUS = 1 };
enum { ST_LOADING = 1, ST_COMPLETE = 2, ST_ERROR = 3 };

typedef void GpImage;
typedef struct { uintptr_t GdiplusVersion; void *DebugEventCallback; int SuppressBackgroundThread, SuppressExternalCodecs; } GdiplusStartupInput;
extern int GdiplusStartup(uintptr_t *token, const GdiplusStartupInput *input, void *output);
extern int GdipLoadImageFromFile(const uint16_t *file, GpImage **image);
extern int GdipDisposeImage(GpImage *image);
extern int GdipGetImageWidth(GpImage *image, uint32_t *w);
extern int GdipGetImageHeight(GpImage *image, uint32_t *h);
extern int GdipGetImagePixelFormat(GpImage *image, int32_t *format);
extern int GdipGetImageHorizontalResolution(GpImage *image, float *res);
extern int GdipGetImageVerticalResolution(GpImage *image, float *res);
extern int GdipBitmapGetPixel(GpImage *bitmap, int x, int y, uint32_t *argb);

typedef int32_t (*DesignRunProc)(int32_t id);
typedef void (*EventCallback)(int32_t type, void *info);
typedef struct { int32_t percentDone, isComplete; } ProgressInfo;
typedef struct { int32_t status, error; } StatusInfo;

typedef struct {
	int debug, errorLevel, progressPercent, progressEnabled, queue;
	uint16_t *logFile;
	DesignRunProc designRun;
	int designParam;
} Workspace;

typedef struct {
	int width, height, bpp;
	double xres, yres;
	uint32_t *pixels;
} Picture;

static uintptr_t token;

EXPORT int IX_WrkrInit(Workspace **ws, const char *componentDll)
{
	(void)componentDll;
	if (!token) {
		GdiplusStartupInput in = { 1, NULL, 0, 0 };
		GdiplusStartup(&token, &in, NULL);
	}
	Workspace *w = calloc(1, sizeof *w);
	if (!w) { *ws = NULL; return E_HANDLE; }
	w->progressPercent = 10;
	*ws = w;
	return OK;
}

EXPORT int IX_UserDesignRun(Workspace *w, int32_t wParam, DesignRunProc proc, int32_t lParam)
{
	(void)wParam;
	if (!w) return E_HANDLE;
	w->designRun = proc;
	w->designParam = lParam;
	return OK;
}

EXPORT int IX_WrkrInit2(Workspace *w, int32_t options)
{
	(void)options;
	if (!w) return E_HANDLE;
	w->queue = 1;
	return OK;
}

/* Loading runs on the caller's thread, so there is no task queue to stop. */
EXPORT int IX_WrkrDelete(void) { return OK; }

EXPORT int IX_FreeWorkspace(Workspace *w)
{
	if (!w) return E_HANDLE;
	free(w->logFile);
	free(w);
	return OK;
}

EXPORT int IX_GetDebug(Workspace *w, int32_t *on) { if (!w) return E_HANDLE; *on = w->debug; return OK; }
EXPORT int IX_SetDebug(Workspace *w, int32_t on) { if (!w) return E_HANDLE; w->debug = on != 0; return OK; }

/* The workspace owns the string it hands out. */
EXPORT int IX_GetDebugLogFile(Workspace *w, const uint16_t **file) { if (!w) return E_HANDLE; *file = w->logFile; return OK; }

EXPORT int IX_SetDebugLogFile(Workspace *w, const uint16_t *file)
{
	if (!w) return E_HANDLE;
	free(w->logFile);
	w->logFile = NULL;
	if (file) {
		size_t n = 0;
		while (file[n]) n++;
		w->logFile = malloc((n + 1) * sizeof *file);
		memcpy(w->logFile, file, (n + 1) * sizeof *file);
	}
	return OK;
}

EXPORT int IX_GetErrorLevel(Workspace *w, int32_t *level) { if (!w) return E_HANDLE; *level = w->errorLevel; return OK; }

EXPORT int IX_SetErrorLevel(Workspace *w, int32_t level)
{
	if (!w) return E_HANDLE;
	if (level < 0 || level > 2) return E_OPTION;
	w->errorLevel = level;
	return OK;
}

EXPORT int IX_GetProgressPercent(Workspace *w, int32_t *percent) { if (!w) return E_HANDLE; *percent = w->progressPercent; return OK; }

EXPORT int IX_SetProgressPercent(Workspace *w, int32_t percent)
{
	if (!w) return E_HANDLE;
	if (percent < 1 || percent > 100) return E_OPTION;
	w->progressPercent = percent;
	return OK;
}

EXPORT int IX_SetProgressEnabled(Workspace *w, int32_t on) { if (!w) return E_HANDLE; w->progressEnabled = on != 0; return OK; }

static int status(EventCallback cb, int st, int error)
{
	StatusInfo info = { st, error };
	if (cb) cb(EV_STATUS, &info);
	return error;
}

/* Decodes the file into the workspace's own pixels, reporting progress and status through cb. */
EXPORT int IX_LoadFile(Workspace *w, const uint16_t *file, EventCallback cb, Picture **out)
{
	if (!w) return E_HANDLE;
	*out = NULL;
	status(cb, ST_LOADING, OK);
	char path[4096];
	size_t n = 0, o = 0;
	while (file && file[n] && o + 4 < sizeof path) {
		uint16_t c = file[n++];
		if (c < 0x80) path[o++] = (char)c;
		else if (c < 0x800) { path[o++] = (char)(0xc0 | c >> 6); path[o++] = (char)(0x80 | (c & 0x3f)); }
		else { path[o++] = (char)(0xe0 | c >> 12); path[o++] = (char)(0x80 | ((c >> 6) & 0x3f)); path[o++] = (char)(0x80 | (c & 0x3f)); }
	}
	path[o] = 0;
	struct stat st;
	if (stat(path, &st) != 0 || S_ISDIR(st.st_mode)) return status(cb, ST_ERROR, E_FILE);
	GpImage *img = NULL;
	if (GdipLoadImageFromFile(file, &img) != 0 || !img) return status(cb, ST_ERROR, E_FORMAT);
	Picture *p = calloc(1, sizeof *p);
	uint32_t width = 0, height = 0;
	int32_t format = 0;
	float xres = 0, yres = 0;
	GdipGetImageWidth(img, &width);
	GdipGetImageHeight(img, &height);
	GdipGetImagePixelFormat(img, &format);
	GdipGetImageHorizontalResolution(img, &xres);
	GdipGetImageVerticalResolution(img, &yres);
	p->width = (int)width; p->height = (int)height; p->bpp = (format >> 8) & 0xff;
	p->xres = xres; p->yres = yres;
	p->pixels = malloc((size_t)width * height * 4 + 4);
	int last = 0;
	for (uint32_t y = 0; y < height; y++) {
		for (uint32_t x = 0; x < width; x++) GdipBitmapGetPixel(img, (int)x, (int)y, &p->pixels[y * width + x]);
		int done = (int)((y + 1) * 100 / height);
		while (w->progressEnabled && cb && last + w->progressPercent <= done) {
			last += w->progressPercent;
			ProgressInfo info = { last, last == 100 };
			cb(EV_PROGRESS, &info);
		}
	}
	if (w->progressEnabled && cb && last < 100) {
		ProgressInfo info = { 100, 1 };
		cb(EV_PROGRESS, &info);
	}
	GdipDisposeImage(img);
	*out = p;
	status(cb, ST_COMPLETE, OK);
	return OK;
}

EXPORT int IX_GetImageInfo(Picture *p, int32_t *width, int32_t *height, int32_t *bpp, double *xres, double *yres)
{
	if (!p) return E_HANDLE;
	*width = p->width; *height = p->height; *bpp = p->bpp; *xres = p->xres; *yres = p->yres;
	return OK;
}

/* The picture's pixels: 32 bpp ARGB rows from the top, owned by the picture. */
EXPORT int IX_GetImageData(Picture *p, uint32_t **pixels, int32_t *stride)
{
	if (!p) return E_HANDLE;
	*pixels = p->pixels;
	*stride = p->width * 4;
	return OK;
}

EXPORT int IX_FreeImage(Picture *p)
{
	if (!p) return E_HANDLE;
	free(p->pixels);
	free(p);
	return OK;
}

/*
 * Stand-in for the native MICR engine (Drarivan.MICRXpress1.Common.1.0.19.0.ssm), which cannot be
 * had. It implements the Worker functions that Drarivan.MicrXpressSdk calls: 0 is success, 15001
 * a bad argument, 15002 a negative area, 15003 a picture it cannot take, 15004 an index out of
 * range and 15005 "no MICR text found".
 *
 * What it does: a plain engine that reads what it was taught. It takes the ink (the dark pixels)
 * of a 1, 8 or 24 bpp picture, given as bits or as a packed DIB (BITMAPINFOHEADER, palette, rows),
 * within Area; finds the ink's connected blobs (dropping those over MaximumBlobSize pixels), groups
 * them into text lines (dropping lines lower than MinimumTextLineHeight; with MultipleTextLines
 * off only the bottom line is kept) and the lines into character boxes by their columns, with a
 * space for a wide gap when DetectSpaces is on. Each box is matched against the characters taught
 * with TrainCharacter (nearest match on a 12 x 16 grid of ink and on the aspect ratio; the
 * confidence comes from the match; of equal matches the last taught wins); below MinimumCharacterConfidence, or with nothing taught, the
 * box becomes the RejectionCharacter. What it does not do: deskew, clean noise, or know any font.
 */
#include <stdint.h>
#include <stdlib.h>
#include <stddef.h>
#include <string.h>
#include <math.h>

#define EXPORT __attribute__((visibility("default")))
enum { OK = 0, E_ARG = 15001, E_AREA = 15002, E_IMAGE = 15003, E_INDEX = 15004, E_NONE = 15005 };
#define GW 12
#define GH 16

typedef struct { uint8_t b, g, r, reserved; } RGBQUAD;
typedef struct { int x, y, w, h; } Box;
typedef struct { int code, conf; Box box; } Char;
typedef struct { Box box; Char *chars; int n; } Line;
typedef struct { int code; float aspect; float cell[GW * GH]; } Template;
typedef struct { int w, h; uint8_t *ink; } Image;
typedef struct { Box box; int pixels; } Blob;

typedef struct {
	Box area;
	int minConf, reject, spaces, multi, maxBlob, minLineHeight;
	Template *templates; int ntemplates;
	Line *lines; int nlines; Box block;
	int line;          /* the selected text line */
	Char single;       /* what AnalyzeCharacter read */
	Char *character;   /* the selected character */
} Worker;

static Box unite(Box a, Box b)
{
	if (a.w <= 0 || a.h <= 0) return b;
	int x = a.x < b.x ? a.x : b.x, y = a.y < b.y ? a.y : b.y;
	int r = a.x + a.w > b.x + b.w ? a.x + a.w : b.x + b.w, bt = a.y + a.h > b.y + b.h ? a.y + a.h : b.y + b.h;
	Box u = { x, y, r - x, bt - y };
	return u;
}

static int dark(RGBQUAD c) { return (c.r * 299 + c.g * 587 + c.b * 114) / 1000 < 128; }

/* The ink of a picture given as rows of bits; for 1 bpp without a palette, "negative" says the
 * second colour is the dark one. */
static int fromBits(Image *img, int bpp, int height, int width, int stride, int negative, const uint8_t *bits, int npal, const RGBQUAD *pal, int bottomUp)
{
	if (!bits || width <= 0 || height <= 0 || (bpp != 1 && bpp != 8 && bpp != 24)) return E_IMAGE;
	if (bpp == 8 && (!pal || npal < 1)) return E_IMAGE;
	img->w = width; img->h = height;
	img->ink = calloc((size_t)width * height, 1);
	for (int y = 0; y < height; y++) {
		const uint8_t *row = bits + (ptrdiff_t)(bottomUp ? height - 1 - y : y) * stride;
		for (int x = 0; x < width; x++) {
			int ink;
			if (bpp == 24) { RGBQUAD c = { row[x * 3], row[x * 3 + 1], row[x * 3 + 2], 0 }; ink = dark(c); }
			else if (bpp == 8) ink = row[x] < npal && dark(pal[row[x]]);
			else {
				int bit = (row[x >> 3] >> (7 - (x & 7))) & 1;
				ink = (pal && npal >= 2) ? dark(pal[bit]) : (negative ? bit : !bit);
			}
			img->ink[y * width + x] = (uint8_t)ink;
		}
	}
	return OK;
}

/* A packed DIB: BITMAPINFOHEADER, palette, rows (bottom-up for a positive height). */
static int fromDib(Image *img, const uint8_t *dib)
{
	if (!dib) return E_ARG;
	int32_t size, width, height, used;
	uint16_t bpp;
	memcpy(&size, dib, 4); memcpy(&width, dib + 4, 4); memcpy(&height, dib + 8, 4);
	memcpy(&bpp, dib + 14, 2); memcpy(&used, dib + 32, 4);
	int npal = used ? used : (bpp <= 8 ? 1 << bpp : 0);
	int stride = ((width * bpp + 31) / 32) * 4;
	const RGBQUAD *pal = (const RGBQUAD *)(dib + size);
	return fromBits(img, bpp, height < 0 ? -height : height, width, stride, 0, dib + size + npal * 4, npal, npal ? pal : NULL, height > 0);
}

/* The ink of a box on a GW x GH grid, each cell the share of ink under it. */
static void sample(const Image *img, Box b, float *cell)
{
	for (int gy = 0; gy < GH; gy++)
		for (int gx = 0; gx < GW; gx++) {
			int ink = 0;
			for (int sy = 0; sy < 4; sy++)
				for (int sx = 0; sx < 4; sx++) {
					int x = b.x + (int)((gx + (sx + 0.5) / 4) * b.w / GW), y = b.y + (int)((gy + (sy + 0.5) / 4) * b.h / GH);
					ink += img->ink[y * img->w + x];
				}
			cell[gy * GW + gx] = ink / 16.0f;
		}
}

static Box inkBox(const Image *img, Box within)
{
	Box b = { 0, 0, 0, 0 };
	for (int y = within.y; y < within.y + within.h; y++)
		for (int x = within.x; x < within.x + within.w; x++)
			if (img->ink[y * img->w + x]) { Box p = { x, y, 1, 1 }; b = unite(b, p); }
	return b;
}

/* The nearest taught character and its confidence, or the rejection character. */
static Char recognise(Worker *w, const Image *img, Box b)
{
	Char c = { w->reject, 0, b };
	float cell[GW * GH], aspect = (float)b.w / b.h;
	sample(img, b, cell);
	for (int t = 0; t < w->ntemplates; t++) {
		float d = 0, a = w->templates[t].aspect;
		for (int i = 0; i < GW * GH; i++) d += fabsf(cell[i] - w->templates[t].cell[i]);
		int conf = (int)lroundf(100 * (1 - d / (GW * GH)) * sqrtf(a < aspect ? a / aspect : aspect / a));
		if (conf >= c.conf) { c.conf = conf; c.code = w->templates[t].code; }
	}
	if (!w->ntemplates || c.conf < w->minConf) c.code = w->reject;
	return c;
}

static void clearResult(Worker *w)
{
	for (int i = 0; i < w->nlines; i++) free(w->lines[i].chars);
	free(w->lines);
	w->lines = NULL; w->nlines = 0; w->line = -1; w->character = NULL;
	memset(&w->block, 0, sizeof w->block);
}

static Box clip(const Worker *w, const Image *img)
{
	Box all = { 0, 0, img->w, img->h };
	if (w->area.w <= 0 || w->area.h <= 0) return all;
	Box a = w->area;
	if (a.x + a.w > img->w) a.w = img->w - a.x;
	if (a.y + a.h > img->h) a.h = img->h - a.y;
	if (a.w < 0) a.w = 0;
	if (a.h < 0) a.h = 0;
	return a;
}

/* The 8-connected blobs of ink within the area. */
static Blob *blobs(const Worker *w, const Image *img, Box area, int *n)
{
	uint8_t *seen = calloc((size_t)img->w * img->h, 1);
	int *stack = malloc(sizeof(int) * (size_t)img->w * img->h);
	Blob *out = NULL;
	*n = 0;
	for (int y = area.y; y < area.y + area.h; y++)
		for (int x = area.x; x < area.x + area.w; x++) {
			int start = y * img->w + x;
			if (!img->ink[start] || seen[start]) continue;
			Blob b = { { x, y, 1, 1 }, 0 };
			int top = 0;
			stack[top++] = start;
			seen[start] = 1;
			while (top) {
				int p = stack[--top], px = p % img->w, py = p / img->w;
				Box one = { px, py, 1, 1 };
				b.box = unite(b.box, one);
				b.pixels++;
				for (int dy = -1; dy <= 1; dy++)
					for (int dx = -1; dx <= 1; dx++) {
						int nx = px + dx, ny = py + dy, q = ny * img->w + nx;
						if (nx < area.x || ny < area.y || nx >= area.x + area.w || ny >= area.y + area.h || seen[q] || !img->ink[q]) continue;
						seen[q] = 1;
						stack[top++] = q;
					}
			}
			if (w->maxBlob > 0 && b.pixels > w->maxBlob) continue;
			out = realloc(out, sizeof *out * (size_t)(*n + 1));
			out[(*n)++] = b;
		}
	free(seen);
	free(stack);
	return out;
}

static int byTop(const void *a, const void *b) { return ((const Blob *)a)->box.y - ((const Blob *)b)->box.y; }
static int byLeft(const void *a, const void *b) { return ((const Blob *)a)->box.x - ((const Blob *)b)->box.x; }

static int analyzeField(Worker *w, Image *img)
{
	clearResult(w);
	int n;
	Blob *all = blobs(w, img, clip(w, img), &n);
	qsort(all, (size_t)n, sizeof *all, byTop);
	/* lines: blobs that overlap a line's rows by half the lower one join it */
	int *lineOf = malloc(sizeof(int) * (size_t)(n ? n : 1)), nl = 0;
	Box *rows = malloc(sizeof(Box) * (size_t)(n ? n : 1));
	for (int i = 0; i < n; i++) {
		Box b = all[i].box;
		lineOf[i] = -1;
		for (int l = 0; l < nl && lineOf[i] < 0; l++) {
			int top = b.y > rows[l].y ? b.y : rows[l].y, bottom = b.y + b.h < rows[l].y + rows[l].h ? b.y + b.h : rows[l].y + rows[l].h;
			int low = b.h < rows[l].h ? b.h : rows[l].h;
			if (2 * (bottom - top) >= low) lineOf[i] = l;
		}
		if (lineOf[i] < 0) { lineOf[i] = nl; memset(&rows[nl], 0, sizeof *rows); nl++; }
		rows[lineOf[i]] = unite(rows[lineOf[i]], b);
	}
	int bottom = -1;
	for (int l = 0; l < nl; l++)
		if (rows[l].h >= w->minLineHeight && (bottom < 0 || rows[l].y > rows[bottom].y)) bottom = l;
	for (int l = 0; l < nl; l++) {
		if (rows[l].h < w->minLineHeight || (!w->multi && l != bottom)) continue;
		/* characters: the line's blobs whose columns overlap */
		Blob *mine = malloc(sizeof *mine * (size_t)n);
		int m = 0;
		for (int i = 0; i < n; i++) if (lineOf[i] == l) mine[m++] = all[i];
		qsort(mine, (size_t)m, sizeof *mine, byLeft);
		Line line = { { 0, 0, 0, 0 }, malloc(sizeof(Char) * (size_t)(2 * m)), 0 };
		Box *boxes = malloc(sizeof(Box) * (size_t)m);
		int nb = 0;
		for (int i = 0; i < m; i++) {
			if (nb && mine[i].box.x <= boxes[nb - 1].x + boxes[nb - 1].w) boxes[nb - 1] = unite(boxes[nb - 1], mine[i].box);
			else boxes[nb++] = mine[i].box;
		}
		int widths = 0;
		for (int i = 0; i < nb; i++) widths += boxes[i].w;
		for (int i = 0; i < nb; i++) {
			if (w->spaces && i > 0) {
				int gapX = boxes[i - 1].x + boxes[i - 1].w, gap = boxes[i].x - gapX;
				if (gap * nb > widths) {
					Char space = { ' ', 100, { gapX, rows[l].y, gap, rows[l].h } };
					line.chars[line.n++] = space;
				}
			}
			line.chars[line.n++] = recognise(w, img, boxes[i]);
		}
		for (int i = 0; i < line.n; i++) line.box = unite(line.box, line.chars[i].box);
		w->lines = realloc(w->lines, sizeof *w->lines * (size_t)(w->nlines + 1));
		w->lines[w->nlines++] = line;
		w->block = unite(w->block, line.box);
		free(boxes);
		free(mine);
	}
	free(all); free(lineOf); free(rows); free(img->ink);
	return w->nlines ? OK : E_NONE;
}

/* One character: all the picture's ink. */
static int analyzeCharacter(Worker *w, Image *img)
{
	Box all = { 0, 0, img->w, img->h };
	Box b = inkBox(img, all);
	int res = E_NONE;
	if (b.w > 0) {
		w->single = recognise(w, img, b);
		w->character = &w->single;
		res = OK;
	}
	free(img->ink);
	return res;
}

EXPORT int WorkerCreate(Worker **id)
{
	Worker *w = calloc(1, sizeof *w);
	if (!w) return E_ARG;
	w->minConf = 60; w->reject = '?'; w->multi = 1; w->minLineHeight = 10; w->line = -1;
	*id = w;
	return OK;
}

EXPORT int WorkerDestroy(Worker *w)
{
	if (!w) return E_ARG;
	clearResult(w);
	free(w->templates);
	free(w);
	return OK;
}

EXPORT int WorkerAnalyzeField(Worker *w, const uint8_t *dib)
{
	Image img;
	if (!w) return E_ARG;
	int res = fromDib(&img, dib);
	return res ? res : analyzeField(w, &img);
}

EXPORT int WorkerAnalyzeFieldBitmap(Worker *w, int bpp, int height, int width, int stride, int negative, int xdpi, int ydpi,
	const uint8_t *bits, int npal, const RGBQUAD *pal)
{
	Image img;
	(void)xdpi; (void)ydpi;
	if (!w) return E_ARG;
	int res = fromBits(&img, bpp, height, width, stride, negative, bits, npal, pal, 0);
	return res ? res : analyzeField(w, &img);
}

EXPORT int WorkerAnalyzeCharacter(Worker *w, const uint8_t *dib)
{
	Image img;
	if (!w) return E_ARG;
	int res = fromDib(&img, dib);
	return res ? res : analyzeCharacter(w, &img);
}

EXPORT int WorkerAnalyzeCharacterBitmap1bpp(Worker *w, int height, int width, int stride, int negative, const uint8_t *bits)
{
	Image img;
	if (!w) return E_ARG;
	int res = fromBits(&img, 1, height, width, stride, negative, bits, 0, NULL, 0);
	return res ? res : analyzeCharacter(w, &img);
}

/* trainType 0 adds a sample of the character, 1 replaces the samples it had. */
EXPORT int WorkerTrainCharacter(Worker *w, const uint8_t *dib, int character, int trainType)
{
	Image img;
	if (!w || character <= 0 || character > 0xffff || (trainType != 0 && trainType != 1)) return E_ARG;
	int res = fromDib(&img, dib);
	if (res) return res;
	Box all = { 0, 0, img.w, img.h };
	Box b = inkBox(&img, all);
	if (b.w <= 0) { free(img.ink); return E_NONE; }
	if (trainType == 1) {
		int k = 0;
		for (int t = 0; t < w->ntemplates; t++) if (w->templates[t].code != character) w->templates[k++] = w->templates[t];
		w->ntemplates = k;
	}
	w->templates = realloc(w->templates, sizeof *w->templates * (size_t)(w->ntemplates + 1));
	Template *t = &w->templates[w->ntemplates++];
	t->code = character;
	t->aspect = (float)b.w / b.h;
	sample(&img, b, t->cell);
	free(img.ink);
	return OK;
}

/* ---- settings ---- */
EXPORT int WorkerGetArea(Worker *w, int *x, int *y, int *width, int *height)
{
	if (!w) return E_ARG;
	*x = w->area.x; *y = w->area.y; *width = w->area.w; *height = w->area.h;
	return OK;
}

EXPORT int WorkerSetArea(Worker *w, int x, int y, int width, int height)
{
	if (!w) return E_ARG;
	if (x < 0 || y < 0 || width < 0 || height < 0) return E_AREA;
	Box a = { x, y, width, height };
	w->area = a;
	return OK;
}

#define SETTING(name, field, valid) \
EXPORT int WorkerGet##name(Worker *w, int *v) { if (!w) return E_ARG; *v = w->field; return OK; } \
EXPORT int WorkerSet##name(Worker *w, int v) { if (!w || !(valid)) return E_ARG; w->field = v; return OK; }
SETTING(MinimumCharacterConfidence, minConf, v >= 0 && v <= 100)
SETTING(RejectCharacter, reject, v > 0 && v <= 0xffff)
SETTING(SegmentationDetectSpaces, spaces, 1)
SETTING(SegmentationMultipleTextLines, multi, 1)
SETTING(SegmentationMaximumBlobSize, maxBlob, v >= 0)
SETTING(SegmentationMinimumTextLineHeight, minLineHeight, v >= 1)

/* ---- results ---- */
EXPORT int WorkerGetTextBlockArea(Worker *w, int *l, int *t, int *width, int *height)
{
	if (!w) return E_ARG;
	*l = w->block.x; *t = w->block.y; *width = w->block.w; *height = w->block.h;
	return OK;
}

EXPORT int WorkerGetTextBlockNumberTextLines(Worker *w, int *n) { if (!w) return E_ARG; *n = w->nlines; return OK; }

EXPORT int WorkerSelectTextLine(Worker *w, int i)
{
	if (!w) return E_ARG;
	if (i < 0 || i >= w->nlines) return E_INDEX;
	w->line = i;
	w->character = NULL;
	return OK;
}

EXPORT int WorkerGetTextLineArea(Worker *w, int *l, int *t, int *width, int *height)
{
	if (!w) return E_ARG;
	if (w->line < 0) return E_INDEX;
	Box b = w->lines[w->line].box;
	*l = b.x; *t = b.y; *width = b.w; *height = b.h;
	return OK;
}

EXPORT int WorkerGetTextLineNumberCharacters(Worker *w, int *n)
{
	if (!w) return E_ARG;
	if (w->line < 0) return E_INDEX;
	*n = w->lines[w->line].n;
	return OK;
}

EXPORT int WorkerSelectCharacter(Worker *w, int i)
{
	if (!w) return E_ARG;
	if (w->line < 0 || i < 0 || i >= w->lines[w->line].n) return E_INDEX;
	w->character = &w->lines[w->line].chars[i];
	return OK;
}

EXPORT int WorkerGetCharacterCode(Worker *w, int *code)
{
	if (!w) return E_ARG;
	if (!w->character) return E_INDEX;
	*code = w->character->code;
	return OK;
}

EXPORT int WorkerGetCharacterConfidence(Worker *w, int *conf)
{
	if (!w) return E_ARG;
	if (!w->character) return E_INDEX;
	*conf = w->character->conf;
	return OK;
}

EXPORT int WorkerGetCharacterArea(Worker *w, int *l, int *t, int *width, int *height)
{
	if (!w) return E_ARG;
	if (!w->character) return E_INDEX;
	Box b = w->character->box;
	*l = b.x; *t = b.y; *width = b.w; *height = b.h;
	return OK;
}

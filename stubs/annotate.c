/*
 * Stand-in for the native NotateXpress annotation engine (Drarivan.NotateXpress10.Common.10.0.18.0.ssm),
 * which cannot be had. It implements the Wrkr functions that Drarivan.NotateXpressSdk calls: 0 is
 * success, 3100 no such session, 3101 an invalid argument, 3102 nothing found under the ids or key
 * given, 3103 an item that already exists. Its enum values are those of Drarivan.NotateXpressSdk/src/Enums.cs.
 *
 * What it does: keeps each session's settings, default attributes, cursors, menus (items with
 * their text, user values and checked, enabled and visible states), page user data and toolbar
 * state; keeps layers of annotations and groups, and reports them through the callbacks the
 * session registered (layers through the layers-collection callback before any event names them).
 * What it does not do: draw, read window input, or load and save annotations. Since no window
 * input reaches it here, WrkrStandInUser (at the end) stands in for the user's mouse and keyboard.
 * It calls no callback but in answer to WrkrStandInUser.
 */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <stdio.h>

#define EXPORT __attribute__((visibility("default")))
enum { OK = 0, E_SESSION = 3100, E_ARG = 3101, E_NOTFOUND = 3102, E_EXISTS = 3103 };
/* EventType */
enum { EV_CLICK = 1, EV_DOUBLECLICK, EV_MOUSEDOWN, EV_MOUSEUP, EV_MOUSEMOVE, EV_RIGHTCLICK, EV_OBJECTREMOVE, EV_LAYERCHANGE,
	EV_OBJECTCREATE, EV_OBJECTMOVE, EV_OBJECTSELECT, EV_OBJENDSELECT, EV_TEXTEDIT, EV_TEXTEDITEND, EV_GROUPSELECT };
/* NotateTrait ids of an annotation */
enum { TRAIT_TYPE = 1, TRAIT_TEXT = 2, TRAIT_POSITION = 3 };
#define TOOLS 15
#define CURSORS 4
#define SESSIONS 64

typedef int32_t (*LayersProc)(int32_t spare);
typedef void (*RunmodeProc)(int32_t inst, int32_t type, int32_t layer, int32_t seq, int32_t p1, int32_t p2, int32_t p3, int32_t p4);
typedef void (*PasswordProc)(int32_t inst, const char *layerName, char **password);
typedef void (*UserDrawProc)(int32_t inst, int32_t hdc, int32_t x, int32_t y, int32_t w, int32_t h, int32_t layer, int32_t seq, int32_t user);
typedef void (*InstProc)(int32_t inst);
typedef void (*LayerProc)(int32_t inst, int32_t layer);
typedef void (*ItemChangedProc)(int32_t inst, int32_t layer, int32_t seq, int32_t attr);
typedef void (*GroupProc)(int32_t inst, int32_t layer, int32_t group);
typedef void (*MenuProc)(int32_t inst, int32_t menu, int32_t tool, int32_t top, int32_t sub, int32_t u1, int32_t u2, int32_t layer, int32_t seq);
typedef void (*ToolbarProc)(int32_t inst, int32_t tool, int32_t layer);
typedef int32_t (*DesignRunProc)(void *user);
typedef void (*DroppedProc)(int32_t inst, const char *data);
typedef void (*MapInProc)(int32_t inst, double x, double y, intptr_t *newX, intptr_t *newY);
typedef void (*MapOutProc)(int32_t inst, int32_t x, int32_t y, double *newX, double *newY);

typedef struct { int top, sub, user1, user2, checked, enabled, visible; char *text; } Item;
typedef struct { int type, tool, disabled, n, cursor; Item *items; } Menu;
typedef struct { char *key, *value; } Pair;
typedef struct { int seq, type, x, y; char *text; } Object;
typedef struct { int id, n; int *members; } Group;
typedef struct { int id, nobj, ngroups, objCursor, groupCursor; char name[64], password[64]; Object *objs; Group *groups; } Layer;

typedef struct {
	int used, debug, errorLevel, allowPaint, update, window, refuse, updates, mapW, mapH;
	char *logFile;
	int64_t defaults[12];
	int cursorUse[CURSORS], customCursor[CURSORS][TOOLS];
	Menu *menus; int nmenus;
	Pair *data; int ndata, dataCursor;
	int tbHeight, tbWidth, tbActivated, largeIcons, tbHwnd;
	char *tips[TOOLS];
	Layer *layers; int nlayers, current, layerCursor, nextLayer, nextSeq, nextGroup;
	DesignRunProc designRun; void *designUser;
	LayersProc layersProc; RunmodeProc runmode; PasswordProc password; UserDrawProc userDraw; InstProc stamping;
	LayerProc layerChange, layerRestored; ItemChangedProc itemChanged; GroupProc groupCreated, groupDestroyed;
	MenuProc menu; ToolbarProc toolbar; DroppedProc dropped; MapInProc mapIn; MapOutProc mapOut;
} Session;

static Session sessions[SESSIONS + 1];

/* The session defaults (NotateTrait 100-110, NotateUserTraits.PageNumber 200): id, first value, range. */
static const struct { int id; int64_t init, lo, hi; } DEFAULTS[12] = {
	{ 100, 0, 0, 1 }, { 101, 0, 0, 2 }, { 102, 0, 0, 1 }, { 103, 1, 0, 1 }, { 104, 1, 0, 1 }, { 105, 1, 0, 1 },
	{ 106, 0, 0, 100000 }, { 107, 0, 0, 100000 }, { 108, 0, INT64_MIN, INT64_MAX }, { 109, 500, 0, 0x7fffffff },
	{ 110, 500, 0, 0x7fffffff }, { 200, 1, 1, 0x7fffffff } };

static Session *get(int id) { return id > 0 && id <= SESSIONS && sessions[id].used ? &sessions[id] : NULL; }
#define SESSION(id) Session *s = get(id); if (!s) return E_SESSION
static char *dup(const char *t) { return strdup(t ? t : ""); }

EXPORT int WrkrCreateANotate(intptr_t *id)
{
	*id = 0;
	for (int i = 1; i <= SESSIONS; i++)
		if (!sessions[i].used) {
			Session *s = &sessions[i];
			memset(s, 0, sizeof *s);
			s->used = 1; s->allowPaint = 1; s->update = 1; s->tbHeight = 32; s->tbWidth = 200; s->tbActivated = 1;
			s->nextLayer = 1; s->nextSeq = 1; s->nextGroup = 1;
			for (int k = 0; k < 12; k++) s->defaults[k] = DEFAULTS[k].init;
			*id = i;
			return OK;
		}
	return E_ARG;
}

EXPORT int WrkrDestroyNotate(int id)
{
	SESSION(id);
	free(s->logFile);
	for (int m = 0; m < s->nmenus; m++) { for (int i = 0; i < s->menus[m].n; i++) free(s->menus[m].items[i].text); free(s->menus[m].items); }
	free(s->menus);
	for (int i = 0; i < s->ndata; i++) { free(s->data[i].key); free(s->data[i].value); }
	free(s->data);
	for (int t = 0; t < TOOLS; t++) free(s->tips[t]);
	for (int l = 0; l < s->nlayers; l++) {
		for (int o = 0; o < s->layers[l].nobj; o++) free(s->layers[l].objs[o].text);
		for (int g = 0; g < s->layers[l].ngroups; g++) free(s->layers[l].groups[g].members);
		free(s->layers[l].objs); free(s->layers[l].groups);
	}
	free(s->layers);
	memset(s, 0, sizeof *s);
	return OK;
}

EXPORT int WrkrSetupContextPtr(int id) { SESSION(id); return OK; }
EXPORT int WrkrSetDesignRun(int id, DesignRunProc cb, void *user) { SESSION(id); s->designRun = cb; s->designUser = user; return OK; }
EXPORT int WrkrSetClientWindow(int id, int hwnd) { SESSION(id); s->window = hwnd; return OK; }
EXPORT int WrkrSetClientWindowRuntime(int id, int hwnd) { SESSION(id); s->window = hwnd; return OK; }
EXPORT int WrkrSetLayersCollectionProc(int id, LayersProc cb, int user) { (void)user; SESSION(id); s->layersProc = cb; return OK; }
EXPORT int WrkrGetIsRefuseEvents(int id, int32_t *refuse) { SESSION(id); *refuse = s->refuse; return OK; }

#define REGISTER(name, type, field) \
EXPORT int WrkrSet##name##Event(int id, int eventType, type cb, int user) { (void)eventType; (void)user; SESSION(id); s->field = cb; return OK; }
REGISTER(Runmode, RunmodeProc, runmode)
REGISTER(GetLayerPassword, PasswordProc, password)
REGISTER(UserDraw, UserDrawProc, userDraw)
REGISTER(Stamping, InstProc, stamping)
REGISTER(CurrentLayerChange, LayerProc, layerChange)
REGISTER(ItemChanged, ItemChangedProc, itemChanged)
REGISTER(UserGroupCreated, GroupProc, groupCreated)
REGISTER(UserGroupDestroyed, GroupProc, groupDestroyed)
REGISTER(Menu, MenuProc, menu)
REGISTER(Toolbar, ToolbarProc, toolbar)
REGISTER(LayerRestored, LayerProc, layerRestored)
REGISTER(Dropped, DroppedProc, dropped)
REGISTER(MappingInput, MapInProc, mapIn)
REGISTER(MappingOutput, MapOutProc, mapOut)

/* ---- settings ---- */
#define BOOLS(name, field) \
EXPORT int WrkrGet##name(int id, int32_t *v) { SESSION(id); *v = s->field; return OK; } \
EXPORT int WrkrSet##name(int id, int32_t v) { SESSION(id); s->field = v != 0; return OK; }
BOOLS(Debug, debug)
BOOLS(AllowPaint, allowPaint)
BOOLS(Update, update)
BOOLS(ToolbarActivated, tbActivated)
BOOLS(LargeIcons, largeIcons)

EXPORT int WrkrGetDebugLogFile(int id, char **v) { SESSION(id); *v = dup(s->logFile); return OK; }
EXPORT int WrkrSetDebugLogFile(int id, const char *v) { SESSION(id); free(s->logFile); s->logFile = dup(v); return OK; }
EXPORT int WrkrGetErrorLevel(int id, int32_t *v) { SESSION(id); *v = s->errorLevel; return OK; }
EXPORT int WrkrSetErrorLevel(int id, int32_t v) { SESSION(id); if (v < 0 || v > 2) return E_ARG; s->errorLevel = v; return OK; }
EXPORT int WrkrForceAllUpdate(int id) { SESSION(id); s->updates++; return OK; }

static int defaultIndex(int attr) { for (int k = 0; k < 12; k++) if (DEFAULTS[k].id == attr) return k; return -1; }

EXPORT int WrkrGetDefaultAttribute(int id, int attr, int64_t *v)
{
	SESSION(id);
	int k = defaultIndex(attr);
	if (k < 0) return E_ARG;
	*v = s->defaults[k];
	return OK;
}

EXPORT int WrkrSetDefaultAttribute(int id, int attr, int64_t v)
{
	SESSION(id);
	int k = defaultIndex(attr);
	if (k < 0 || v < DEFAULTS[k].lo || v > DEFAULTS[k].hi) return E_ARG;
	s->defaults[k] = v;
	return OK;
}

EXPORT int WrkrSetImageMappingDimensions(int id, int w, int h) { SESSION(id); if (w < 0 || h < 0) return E_ARG; s->mapW = w; s->mapH = h; return OK; }
EXPORT int WrkrGetImageMappingDimensions(int id, int32_t *w, int32_t *h) { SESSION(id); *w = s->mapW; *h = s->mapH; return OK; }
EXPORT int WrkrSetUseCursorType(int id, int sel, int use) { SESSION(id); if (sel < 0 || sel >= CURSORS) return E_ARG; s->cursorUse[sel] = use != 0; return OK; }
EXPORT int WrkrGetUseCursorType(int id, int sel, int32_t *use) { SESSION(id); if (sel < 0 || sel >= CURSORS) return E_ARG; *use = s->cursorUse[sel]; return OK; }

EXPORT int WrkrSetUseCustomCursorType(int id, int sel, int tool, int cursor)
{
	SESSION(id);
	if (sel < 0 || sel >= CURSORS || tool < 0 || tool >= TOOLS) return E_ARG;
	s->customCursor[sel][tool] = cursor;
	return OK;
}

EXPORT int WrkrGetUseCustomCursorType(int id, int sel, int tool, int32_t *cursor)
{
	SESSION(id);
	if (sel < 0 || sel >= CURSORS || tool < 0 || tool >= TOOLS) return E_ARG;
	*cursor = s->customCursor[sel][tool];
	return OK;
}

/* ---- toolbar ---- */
EXPORT int WrkrGetToolbarHeight(int id, int32_t *v) { SESSION(id); *v = s->tbHeight; return OK; }
EXPORT int WrkrSetToolbarHeight(int id, int v) { SESSION(id); if (v < 1) return E_ARG; s->tbHeight = v; return OK; }
EXPORT int WrkrGetToolbarWidth(int id, int32_t *v) { SESSION(id); *v = s->tbWidth; return OK; }
EXPORT int WrkrSetToolbarWidth(int id, int v) { SESSION(id); if (v < 1) return E_ARG; s->tbWidth = v; return OK; }
/* The toolbar is never a window here. */
EXPORT int WrkrGetToolbarHwnd(int id, int32_t *v) { SESSION(id); *v = s->tbHwnd; return OK; }
EXPORT int WrkrToolbarSetToolTip(int id, int tool, const char *t) { SESSION(id); if (tool < 0 || tool >= TOOLS) return E_ARG; free(s->tips[tool]); s->tips[tool] = dup(t); return OK; }
EXPORT int WrkrToolbarGetToolTip(int id, int tool, char **t) { SESSION(id); if (tool < 0 || tool >= TOOLS) return E_ARG; *t = dup(s->tips[tool]); return OK; }

/* ---- menus: one per menu type and tool ---- */
static Menu *menuOf(Session *s, int type, int tool, int create)
{
	for (int m = 0; m < s->nmenus; m++) if (s->menus[m].type == type && s->menus[m].tool == tool) return &s->menus[m];
	if (!create) return NULL;
	s->menus = realloc(s->menus, sizeof *s->menus * (size_t)(s->nmenus + 1));
	Menu *m = &s->menus[s->nmenus++];
	memset(m, 0, sizeof *m);
	m->type = type; m->tool = tool;
	return m;
}

static Item *itemOf(Session *s, int type, int tool, int top, int sub)
{
	Menu *m = menuOf(s, type, tool, 0);
	for (int i = 0; m && i < m->n; i++) if (m->items[i].top == top && m->items[i].sub == sub) return &m->items[i];
	return NULL;
}

static int validMenu(int type, int tool) { return type >= 0 && type <= 1 && tool >= 0 && tool < TOOLS; }

EXPORT int WrkrMenuGetEnabled(int id, int type, int tool, int32_t *v)
{
	SESSION(id);
	if (!validMenu(type, tool)) return E_ARG;
	Menu *m = menuOf(s, type, tool, 0);
	*v = !m || !m->disabled;
	return OK;
}

EXPORT int WrkrMenuSetEnabled(int id, int type, int tool, int32_t v)
{
	SESSION(id);
	if (!validMenu(type, tool)) return E_ARG;
	menuOf(s, type, tool, 1)->disabled = !v;
	return OK;
}

EXPORT int WrkrMenuAddItem(int id, int type, int tool, int top, int sub, const char *text, int user1, int user2)
{
	SESSION(id);
	if (!validMenu(type, tool) || top < 1 || sub < 0) return E_ARG;
	if (itemOf(s, type, tool, top, sub)) return E_EXISTS;
	if (sub > 0 && !itemOf(s, type, tool, top, 0)) return E_NOTFOUND;
	Menu *m = menuOf(s, type, tool, 1);
	m->items = realloc(m->items, sizeof *m->items * (size_t)(m->n + 1));
	Item it = { top, sub, user1, user2, 0, 1, 1, dup(text) };
	m->items[m->n++] = it;
	return OK;
}

EXPORT int WrkrMenuDeleteItem(int id, int type, int tool, int top, int sub, int32_t *deleted)
{
	SESSION(id);
	Menu *m = menuOf(s, type, tool, 0);
	*deleted = 0;
	for (int i = 0; m && i < m->n;) {
		/* deleting a top item takes its sub items with it */
		if (m->items[i].top == top && (m->items[i].sub == sub || sub == 0)) {
			free(m->items[i].text);
			memmove(&m->items[i], &m->items[i + 1], sizeof *m->items * (size_t)(m->n - i - 1));
			m->n--;
			*deleted = 1;
		} else i++;
	}
	return OK;
}

EXPORT int WrkrMenuChangeItem(int id, int type, int tool, int top, int sub, const char *text, int32_t *changed)
{
	SESSION(id);
	Item *it = itemOf(s, type, tool, top, sub);
	*changed = it != NULL;
	if (it) { free(it->text); it->text = dup(text); }
	return OK;
}

EXPORT int WrkrMenuGetItem(int id, int type, int tool, int top, int sub, char **text)
{
	SESSION(id);
	Item *it = itemOf(s, type, tool, top, sub);
	*text = dup(it ? it->text : "");
	return it ? OK : E_NOTFOUND;
}

/* The walk goes in the order the items were added and ends on ids 0, 0. */
static int walkMenu(Session *s, int type, int tool, int first, int32_t *top, int32_t *sub)
{
	Menu *m = menuOf(s, type, tool, 0);
	*top = *sub = 0;
	if (!m) return OK;
	if (first) m->cursor = 0;
	if (m->cursor < m->n) { *top = m->items[m->cursor].top; *sub = m->items[m->cursor].sub; m->cursor++; }
	return OK;
}

EXPORT int WrkrMenuGetFirstItemID(int id, int type, int tool, int32_t *top, int32_t *sub) { SESSION(id); return walkMenu(s, type, tool, 1, top, sub); }
EXPORT int WrkrMenuGetNextItemID(int id, int type, int tool, int32_t *top, int32_t *sub) { SESSION(id); return walkMenu(s, type, tool, 0, top, sub); }

/* With exclusive, the same state is cleared on the menu's other items. */
#define ITEM_STATE(name, field) \
EXPORT int WrkrMenuGetItem##name(int id, int type, int tool, int top, int sub, int32_t *v) { \
	SESSION(id); Item *it = itemOf(s, type, tool, top, sub); if (!it) return E_NOTFOUND; *v = it->field; return OK; } \
EXPORT int WrkrMenuSetItem##name(int id, int type, int tool, int top, int sub, int32_t v, int32_t exclusive) { \
	SESSION(id); Item *it = itemOf(s, type, tool, top, sub); if (!it) return E_NOTFOUND; \
	Menu *m = menuOf(s, type, tool, 0); \
	for (int i = 0; exclusive && i < m->n; i++) m->items[i].field = 0; \
	it->field = v != 0; return OK; }
ITEM_STATE(Checked, checked)
ITEM_STATE(Enabled, enabled)
ITEM_STATE(Visible, visible)

/* ---- page user data: kept in the order added ---- */
static int dataIndex(Session *s, const char *key) { for (int i = 0; key && i < s->ndata; i++) if (!strcmp(s->data[i].key, key)) return i; return -1; }

EXPORT int WrkrPageUserDataAdd(int id, const char *key, const char *value)
{
	SESSION(id);
	if (!key || !key[0]) return E_ARG;
	int i = dataIndex(s, key);
	if (i >= 0) { free(s->data[i].value); s->data[i].value = dup(value); return OK; }
	s->data = realloc(s->data, sizeof *s->data * (size_t)(s->ndata + 1));
	s->data[s->ndata].key = dup(key);
	s->data[s->ndata++].value = dup(value);
	return OK;
}

EXPORT int WrkrPageUserDataFind(int id, const char *key, char **value)
{
	SESSION(id);
	int i = dataIndex(s, key);
	*value = dup(i >= 0 ? s->data[i].value : "");
	return i >= 0 ? OK : E_NOTFOUND;
}

/* The walk ends on an empty key. */
static int walkData(Session *s, int first, char **key, char **value)
{
	if (first) s->dataCursor = 0;
	int i = s->dataCursor < s->ndata ? s->dataCursor++ : -1;
	*key = dup(i >= 0 ? s->data[i].key : "");
	*value = dup(i >= 0 ? s->data[i].value : "");
	return OK;
}

EXPORT int WrkrPageUserDataFindFirst(int id, char **key, char **value) { SESSION(id); return walkData(s, 1, key, value); }
EXPORT int WrkrPageUserDataFindNext(int id, char **key, char **value) { SESSION(id); return walkData(s, 0, key, value); }

EXPORT int WrkrPageUserDataDelete(int id, const char *key)
{
	SESSION(id);
	int i = dataIndex(s, key);
	if (i < 0) return E_NOTFOUND;
	free(s->data[i].key); free(s->data[i].value);
	memmove(&s->data[i], &s->data[i + 1], sizeof *s->data * (size_t)(s->ndata - i - 1));
	s->ndata--;
	if (s->dataCursor > i) s->dataCursor--;
	return OK;
}

/* ---- layers, annotations, groups ---- */
static Layer *layerOf(Session *s, int layerId) { for (int l = 0; l < s->nlayers; l++) if (s->layers[l].id == layerId) return &s->layers[l]; return NULL; }
static Object *objectOf(Layer *l, int seq) { for (int o = 0; l && o < l->nobj; o++) if (l->objs[o].seq == seq) return &l->objs[o]; return NULL; }

static int walkLayers(Session *s, int first, int32_t *layerId)
{
	if (first) s->layerCursor = 0;
	*layerId = s->layerCursor < s->nlayers ? s->layers[s->layerCursor++].id : 0;
	return OK;
}

EXPORT int WrkrGetFirstLayer(int id, int32_t *layerId) { SESSION(id); return walkLayers(s, 1, layerId); }
EXPORT int WrkrGetNextLayer(int id, int32_t *layerId) { SESSION(id); return walkLayers(s, 0, layerId); }
EXPORT int WrkrGetCurrentLayer(int id, int32_t *layerId) { SESSION(id); *layerId = s->current; return OK; }

static int walkObjects(Session *s, int layerId, int first, int32_t *seq)
{
	Layer *l = layerOf(s, layerId);
	if (!l) return E_NOTFOUND;
	if (first) l->objCursor = 0;
	*seq = l->objCursor < l->nobj ? l->objs[l->objCursor++].seq : 0;
	return OK;
}

EXPORT int WrkrGetFirstObject(int id, int layerId, int32_t *seq) { SESSION(id); return walkObjects(s, layerId, 1, seq); }
EXPORT int WrkrGetNextObject(int id, int layerId, int32_t *seq) { SESSION(id); return walkObjects(s, layerId, 0, seq); }

static int walkGroups(Session *s, int layerId, int first, int32_t *group)
{
	Layer *l = layerOf(s, layerId);
	if (!l) return E_NOTFOUND;
	if (first) l->groupCursor = 0;
	*group = l->groupCursor < l->ngroups ? l->groups[l->groupCursor++].id : 0;
	return OK;
}

EXPORT int WrkrGetFirstGroup(int id, int layerId, int32_t *group) { SESSION(id); return walkGroups(s, layerId, 1, group); }
EXPORT int WrkrGetNextGroup(int id, int layerId, int32_t *group) { SESSION(id); return walkGroups(s, layerId, 0, group); }

EXPORT int WrkrGetObjectAttributeLong(int id, int layerId, int seq, int attr, int64_t *v)
{
	SESSION(id);
	Object *o = objectOf(layerOf(s, layerId), seq);
	if (!o) return E_NOTFOUND;
	if (attr == TRAIT_TYPE) *v = o->type;
	else if (attr == TRAIT_POSITION) *v = (int64_t)o->x << 32 | (uint32_t)o->y;
	else return E_ARG;
	return OK;
}

/* ---- the user at the client window ---- */
static Layer *newLayer(Session *s, const char *name, const char *password)
{
	s->layers = realloc(s->layers, sizeof *s->layers * (size_t)(s->nlayers + 1));
	Layer *l = &s->layers[s->nlayers++];
	memset(l, 0, sizeof *l);
	l->id = s->nextLayer++;
	snprintf(l->name, sizeof l->name, "%s", name && name[0] ? name : "Layer");
	snprintf(l->password, sizeof l->password, "%s", password ? password : "");
	return l;
}

static void announceLayers(Session *s) { if (s->layersProc) s->layersProc(17); }
static void runmode(Session *s, int id, int type, int layer, int seq, int p1, int p2, int p3, int p4)
{
	if (s->runmode) s->runmode(id, type, layer, seq, p1, p2, p3, p4);
}

/* The current layer, made (and announced) when there is none. */
static Layer *current(Session *s, int id)
{
	Layer *l = layerOf(s, s->current);
	if (l) return l;
	l = newLayer(s, "Layer", "");
	s->current = l->id;
	announceLayers(s);
	if (s->layerChange) s->layerChange(id, s->current);
	return layerOf(s, s->current);
}

static int removeObject(Session *s, Layer *l, int seq)
{
	for (int o = 0; o < l->nobj; o++)
		if (l->objs[o].seq == seq) {
			free(l->objs[o].text);
			memmove(&l->objs[o], &l->objs[o + 1], sizeof *l->objs * (size_t)(l->nobj - o - 1));
			l->nobj--;
			for (int g = 0; g < l->ngroups; g++)
				for (int k = 0; k < l->groups[g].n; k++)
					if (l->groups[g].members[k] == seq) l->groups[g].members[k--] = l->groups[g].members[--l->groups[g].n];
			(void)s;
			return 1;
		}
	return 0;
}

/*
 * WrkrStandInUser: the user's mouse and keyboard at a client window (this stand-in's own
 * function, for tests and examples); it acts on the session attached to that window, and
 * returns -3100 when none is. Actions, with their arguments:
 *  1 new layer named text, made current               -> layer id
 *  2 draw an annotation of AnnotationType p1 at (p2, p3) on the current layer, text its text -> sequence number
 *  3 click p1 with buttons p2 (1 left, 2 right, 4 middle) and shift p3 -> MouseDown, MouseUp, Click
 *  4 double-click p1                                   5 move the mouse over p1
 *  6 select p1 (then end the selection)                7 move p1 by (p2, p3)
 *  8 edit the text of p1 to text                       9 group p1 and p2 -> group id
 * 10 ungroup group p1                                 11 delete p1
 * 12 right-click p1                                   13 pick context-menu item (p2, p3) of tool p1 over p4
 * 14 pick toolbar tool p1                             15 refuse events while p1 is nonzero
 * 16 make layer p1 current                            17 restore the saved layer text ("name" or "name:password") -> layer id, 0 if the password is wrong
 * 18 drop text                                        19 stamp
 * 20 user-draw p1 with user value p2                  21 map window point (p1, p2) to the image -> out1, out2
 * 22 map image point (p1, p2) to the window -> out1, out2
 * p1 names an annotation of the current layer by its sequence number. Returns the value given
 * above, 0 for the others, or -3102 when the annotation, group or item is not there.
 */
EXPORT int WrkrStandInUser(int window, int action, int p1, int p2, int p3, int p4, const char *text, double *out1, double *out2)
{
	int id = 0;
	for (int i = 1; i <= SESSIONS && !id; i++) if (sessions[i].used && window && sessions[i].window == window) id = i;
	if (!id) return -E_SESSION;
	Session *s = &sessions[id];
	Layer *l = (action >= 2 && action <= 14) || action == 20 ? current(s, id) : NULL;
	Object *o = l ? objectOf(l, p1) : NULL;
	int needsObject = (action >= 3 && action <= 8) || action == 11 || action == 12 || action == 20;
	if (needsObject && !o) return -E_NOTFOUND;
	switch (action) {
	case 1: {
		Layer *n = newLayer(s, text, "");
		s->current = n->id;
		announceLayers(s);
		if (s->layerChange) s->layerChange(id, s->current);
		return s->current;
	}
	case 2: {
		if (p1 < 1 || p1 > 13) return -E_ARG;
		l->objs = realloc(l->objs, sizeof *l->objs * (size_t)(l->nobj + 1));
		Object n = { s->nextSeq++, p1, p2, p3, dup(text) };
		l->objs[l->nobj++] = n;
		runmode(s, id, EV_OBJECTCREATE, l->id, n.seq, 0, 0, p2, p3);
		return n.seq;
	}
	case 3:
		runmode(s, id, EV_MOUSEDOWN, l->id, p1, p2, p3, o->x, o->y);
		runmode(s, id, EV_MOUSEUP, l->id, p1, p2, p3, o->x, o->y);
		runmode(s, id, EV_CLICK, l->id, p1, p2, p3, o->x, o->y);
		return 0;
	case 4: runmode(s, id, EV_DOUBLECLICK, l->id, p1, 1, 0, o->x, o->y); return 0;
	case 5: runmode(s, id, EV_MOUSEMOVE, l->id, p1, 0, 0, o->x, o->y); return 0;
	case 6:
		runmode(s, id, EV_OBJECTSELECT, l->id, p1, 0, 0, 0, 0);
		runmode(s, id, EV_OBJENDSELECT, l->id, p1, 0, 0, 0, 0);
		return 0;
	case 7:
		o->x += p2; o->y += p3;
		runmode(s, id, EV_OBJECTMOVE, l->id, p1, p2, p3, o->x, o->y);
		if (s->itemChanged) s->itemChanged(id, l->id, p1, TRAIT_POSITION);
		return 0;
	case 8:
		runmode(s, id, EV_TEXTEDIT, l->id, p1, 0, 0, 0, 0);
		free(o->text);
		o->text = dup(text);
		if (s->itemChanged) s->itemChanged(id, l->id, p1, TRAIT_TEXT);
		runmode(s, id, EV_TEXTEDITEND, l->id, p1, 0, 0, 0, 0);
		return 0;
	case 9: {
		if (!objectOf(l, p1) || !objectOf(l, p2) || p1 == p2) return -E_NOTFOUND;
		l->groups = realloc(l->groups, sizeof *l->groups * (size_t)(l->ngroups + 1));
		Group g = { s->nextGroup++, 2, malloc(2 * sizeof(int)) };
		g.members[0] = p1; g.members[1] = p2;
		l->groups[l->ngroups++] = g;
		announceLayers(s);
		if (s->groupCreated) s->groupCreated(id, l->id, g.id);
		runmode(s, id, EV_GROUPSELECT, l->id, g.id, 0, 0, 0, 0);
		return g.id;
	}
	case 10:
		for (int g = 0; g < l->ngroups; g++)
			if (l->groups[g].id == p1) {
				if (s->groupDestroyed) s->groupDestroyed(id, l->id, p1);
				free(l->groups[g].members);
				memmove(&l->groups[g], &l->groups[g + 1], sizeof *l->groups * (size_t)(l->ngroups - g - 1));
				l->ngroups--;
				announceLayers(s);
				runmode(s, id, EV_GROUPSELECT, l->id, 0, 0, 0, 0, 0);
				return 0;
			}
		return -E_NOTFOUND;
	case 11:
		/* the notice comes while the annotation is still there, then it goes */
		runmode(s, id, EV_OBJECTREMOVE, l->id, p1, 0, 0, 0, 0);
		removeObject(s, l, p1);
		return 0;
	case 12: runmode(s, id, EV_RIGHTCLICK, l->id, p1, 2, 0, o->x, o->y); return 0;
	case 13: {
		Item *it = itemOf(s, 0, p1, p2, p3);
		Menu *m = menuOf(s, 0, p1, 0);
		if (!it || (m && m->disabled) || !it->enabled || !it->visible || !objectOf(l, p4)) return -E_NOTFOUND;
		if (s->menu) s->menu(id, 0, p1, p2, p3, it->user1, it->user2, l->id, p4);
		return 0;
	}
	case 14:
		if (p1 < 0 || p1 >= TOOLS) return -E_ARG;
		if (s->toolbar) s->toolbar(id, p1, l->id);
		return 0;
	case 15: s->refuse = p1 != 0; return 0;
	case 16:
		if (!layerOf(s, p1)) return -E_NOTFOUND;
		s->current = p1;
		if (s->layerChange) s->layerChange(id, p1);
		return 0;
	case 17: {
		char name[64] = "", *password = NULL, *typed = NULL;
		snprintf(name, sizeof name, "%s", text ? text : "");
		if ((password = strchr(name, ':'))) *password++ = 0;
		if (password && password[0]) {
			typed = strdup("");
			if (s->password) s->password(id, name, &typed);
			int right = typed && !strcmp(typed, password);
			free(typed);
			if (!right) return 0;
		}
		int restored = newLayer(s, name, password)->id;
		announceLayers(s);
		if (s->layerRestored) s->layerRestored(id, restored);
		return restored;
	}
	case 18: if (s->dropped) s->dropped(id, text ? text : ""); return 0;
	case 19: if (s->stamping) s->stamping(id); return 0;
	case 20: if (s->userDraw) s->userDraw(id, 0, o->x, o->y, 10, 10, l->id, p1, p2); return 0;
	case 21: {
		intptr_t x = p1, y = p2;
		if (s->mapIn) s->mapIn(id, p1, p2, &x, &y);
		*out1 = (double)x; *out2 = (double)y;
		return 0;
	}
	case 22: {
		double x = p1, y = p2;
		if (s->mapOut) s->mapOut(id, p1, p2, &x, &y);
		*out1 = x; *out2 = y;
		return 0;
	}
	}
	return -E_ARG;
}

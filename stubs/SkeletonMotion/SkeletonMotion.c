/*
 * Stand-in for the native SkeletonMotion camera-tracking plug-in (libSkeletonMotion, a camera device that tracks
 * the player's head, hands and body). It exports the 40 functions MotionSkeleton.cs imports and reports the pose,
 * activity and capture rate that a host sets with the extra function _SetPose (each call = one captured frame);
 * after the host's _SetNoCamera(1) the start of capture fails, as on a device without a camera. The player's
 * body width, which the device measures beside the joints, is set by the host with _SetBodyWidth (0.25 until then).
 *
 * Coordinates are normalised image coordinates: x 0..1 left to right, y 0..1 top to bottom (a hand above the head
 * has a smaller y than the head). Durations are counted in captured frames.
 *   activity of a joint over d frames = its position d frames ago minus its position now
 *     (> 0: moved left / up), _getActBodyC = |body x moved| + |head y moved|;
 *   "is up" = the hand was above the shoulders (y < headY + 0.1) in one of the last d frames;
 *   "is left/right" = the hand was more than the body width beside the body in one of the last d frames;
 *   a hot spot reports the global activity when the head or a hand lies inside its rectangle, else 0;
 *   the bounds are the box around head and hands; _getWidth is the body width the host set;
 *   _reset forgets the history but keeps the last pose.
 * Preview textures are 128x64 (high: 256x128, 2:1 as the device's) RGBA, a grey checker with the head and hands drawn white.
 */
#include <stddef.h>
#include <stdint.h>
#include <math.h>

#define EXPORT __attribute__((visibility("default")))

#define HISTORY 64
#define MAX_HOTSPOTS 32
#define SHOULDER 0.1f

typedef struct { float bodyX, headX, headY, lHandX, lHandY, rHandX, rHandY; } Pose;
typedef struct { int used; float x1, y1, x2, y2; } HotSpot;

static Pose s_history[HISTORY] = { { 0.5f, 0.5f, 0.3f, 0.4f, 0.7f, 0.6f, 0.7f } };
static int s_newest = 0;	/* index of the newest frame in s_history */
static int s_count = 1;		/* frames kept */
static float s_activity = 0.0f;
static float s_fps = 30.0f;
static float s_bodyWidth = 0.25f;
static int s_capturing = 0, s_high = 0, s_rotate = 0, s_displayType = 0, s_noCamera = 0;
static HotSpot s_hotspots[MAX_HOTSPOTS];

/* the frame 'back' frames before the newest (clamped to the oldest kept) */
static const Pose *frame(int back)
{
	if (back < 0) back = 0;
	if (back > s_count - 1) back = s_count - 1;
	return &s_history[(s_newest - back + HISTORY) % HISTORY];
}

static const Pose *now(void) { return frame(0); }

#define MOVED(field, d) (frame(d)->field - now()->field)

static int lhand_up(const Pose *p) { return p->lHandY < p->headY + SHOULDER; }
static int rhand_up(const Pose *p) { return p->rHandY < p->headY + SHOULDER; }
static int lhand_left(const Pose *p) { return p->bodyX - p->lHandX > s_bodyWidth; }
static int rhand_right(const Pose *p) { return p->rHandX - p->bodyX > s_bodyWidth; }

/* 1 if 'test' held in one of the last 'duration' frames */
static int held(int (*test)(const Pose *), int duration)
{
	int i;
	if (duration < 1) duration = 1;
	for (i = 0; i < duration && i < s_count; i++)
		if (test(frame(i))) return 1;
	return 0;
}

/* ---- the host's setter (not part of the real plug-in) ---- */

/* One captured frame: the tracked joints, the global activity (0..1) and the capture rate (frames/s). */
EXPORT void _SetPose(float bodyX, float headX, float headY, float lHandX, float lHandY, float rHandX, float rHandY,
	float activity, float captureFps)
{
	Pose p = { bodyX, headX, headY, lHandX, lHandY, rHandX, rHandY };
	s_newest = (s_newest + 1) % HISTORY;
	s_history[s_newest] = p;
	if (s_count < HISTORY) s_count++;
	s_activity = activity;
	s_fps = captureFps;
}

/* 1: the device has no camera (the start of capture fails); 0: it has one (default). */
EXPORT void _SetNoCamera(int none) { s_noCamera = none; }

/* The width of the player's body (a player close to the camera is wide). */
EXPORT void _SetBodyWidth(float width) { s_bodyWidth = width; }

/* ---- pose ---- */

EXPORT float _getBodyX(void) { return now()->bodyX; }
EXPORT float _getHeadX(void) { return now()->headX; }
EXPORT float _getHeadY(void) { return now()->headY; }
EXPORT float _getRHandX(void) { return now()->rHandX; }
EXPORT float _getRHandY(void) { return now()->rHandY; }
EXPORT float _getLHandX(void) { return now()->lHandX; }
EXPORT float _getLHandY(void) { return now()->lHandY; }
EXPORT float _getWidth(void) { return s_bodyWidth; }
EXPORT float _getCaptureFPS(void) { return s_capturing ? s_fps : 0.0f; }

/* ---- activities over a duration ---- */

EXPORT float _getActBody(int duration) { return MOVED(bodyX, duration); }
EXPORT float _getActBodyC(int duration) { return fabsf(MOVED(bodyX, duration)) + fabsf(MOVED(headY, duration)); }
EXPORT float _getActRHandX(int duration) { return MOVED(rHandX, duration); }
EXPORT float _getActRHandY(int duration) { return MOVED(rHandY, duration); }
EXPORT float _getActLHandX(int duration) { return MOVED(lHandX, duration); }
EXPORT float _getActLHandY(int duration) { return MOVED(lHandY, duration); }
EXPORT int _getActisRHandUp(int duration) { return held(rhand_up, duration); }
EXPORT int _getActisLHandUp(int duration) { return held(lhand_up, duration); }
EXPORT int _getActisRHandRight(int duration) { return held(rhand_right, duration); }
EXPORT int _getActisLHandLeft(int duration) { return held(lhand_left, duration); }
EXPORT float _getGlobalActivity(void) { return s_activity; }

EXPORT void _reset(void)
{
	s_history[0] = *now();
	s_newest = 0;
	s_count = 1;
}

/* ---- capture and preview ---- */

EXPORT int _StartDeviceCapture(void) { if (s_noCamera) return -1; s_capturing = 1; return 0; }
EXPORT int _StopDeviceCapture(void) { s_capturing = 0; return 0; }
EXPORT int _getOutputWidth(void) { return 128; }
EXPORT int _getOutputHeight(void) { return 64; }
EXPORT int _getHighOutputWidth(void) { return 256; }
EXPORT int _getHighOutputHeight(void) { return 128; }
EXPORT void _EnableHighPreview(int state) { s_high = state != 0; }
EXPORT void _setOutputDisplayType(int type) { s_displayType = type; }
EXPORT void _setRotate180(int rotate) { s_rotate = rotate != 0; }

static int near_joint(const Pose *p, float x, float y, float r)
{
	return (fabsf(x - p->headX) < r && fabsf(y - p->headY) < r)
		|| (fabsf(x - p->lHandX) < r && fabsf(y - p->lHandY) < r)
		|| (fabsf(x - p->rHandX) < r && fabsf(y - p->rHandY) < r);
}

/* Fills width*height Color32 (r, g, b, a bytes), rows bottom to top as Unity stores them. */
static int fill(uint8_t *out, int width, int height)
{
	int x, y;
	const Pose *p = now();
	if (!s_capturing || out == NULL || width <= 0 || height <= 0) return 0;
	for (y = 0; y < height; y++) {
		for (x = 0; x < width; x++) {
			float u = (x + 0.5f) / width, v = 1.0f - (y + 0.5f) / height;
			uint8_t *c = out + 4 * ((size_t)y * width + x);
			uint8_t g;
			if (s_rotate) { u = 1.0f - u; v = 1.0f - v; }
			g = (((x / 16) + (y / 16)) & 1) ? 112 : 96;
			if (near_joint(p, u, v, 0.03f)) g = 255;
			c[0] = c[1] = c[2] = g;
			c[3] = 255;
		}
	}
	return 1;
}

EXPORT int _UpdateTexture(void *outcolors, int width, int height, float time)
{
	(void)time;
	return fill((uint8_t *)outcolors, width, height);
}

EXPORT int _UpdateTextureEx(int texId, void *outcolors, int width, int height, float time)
{
	(void)texId; (void)time;
	return fill((uint8_t *)outcolors, width, height);
}

/* ---- hot spots (ids 1..MAX_HOTSPOTS, -1 when unknown or full) ---- */

static HotSpot *hotspot(int id)
{
	if (id < 1 || id > MAX_HOTSPOTS || !s_hotspots[id - 1].used) return NULL;
	return &s_hotspots[id - 1];
}

EXPORT int _updateHotSpot(int hotspotID, float x1, float y1, float x2, float y2)
{
	HotSpot *h = hotspot(hotspotID);
	if (h == NULL) return -1;
	h->x1 = fminf(x1, x2); h->x2 = fmaxf(x1, x2);
	h->y1 = fminf(y1, y2); h->y2 = fmaxf(y1, y2);
	return 0;
}

EXPORT int _addHotSpot(float x1, float y1, float x2, float y2)
{
	int i;
	for (i = 0; i < MAX_HOTSPOTS; i++) {
		if (!s_hotspots[i].used) {
			s_hotspots[i].used = 1;
			_updateHotSpot(i + 1, x1, y1, x2, y2);
			return i + 1;
		}
	}
	return -1;
}

EXPORT int _removeHotSpot(int hotspotID)
{
	HotSpot *h = hotspot(hotspotID);
	if (h == NULL) return -1;
	h->used = 0;
	return 0;
}

static int inside(const HotSpot *h, float x, float y)
{
	return x >= h->x1 && x <= h->x2 && y >= h->y1 && y <= h->y2;
}

EXPORT float _testHotSpot(int hotspotID)
{
	const HotSpot *h = hotspot(hotspotID);
	const Pose *p = now();
	if (h == NULL) return 0.0f;
	if (inside(h, p->headX, p->headY) || inside(h, p->lHandX, p->lHandY) || inside(h, p->rHandX, p->rHandY))
		return s_activity;
	return 0.0f;
}

/* ---- bounds of the tracked player ---- */

EXPORT float _getBoundX1(void) { const Pose *p = now(); return fminf(p->headX, fminf(p->lHandX, p->rHandX)); }
EXPORT float _getBoundX2(void) { const Pose *p = now(); return fmaxf(p->headX, fmaxf(p->lHandX, p->rHandX)); }
EXPORT float _getBoundY1(void) { const Pose *p = now(); return fminf(p->headY, fminf(p->lHandY, p->rHandY)); }
EXPORT float _getBoundY2(void) { const Pose *p = now(); return fmaxf(p->headY, fmaxf(p->lHandY, p->rHandY)); }

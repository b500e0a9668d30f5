/*
 * Wraps the SkeletonMotion native plugin in a static Unity API for camera capture, body and hand
 * tracking, activity measures and rectangular hotspots. Start begins device capture and sets the
 * started flag that most getters check; until then they return fixed defaults without calling the
 * plugin. Update, called each frame, lazily creates either the low or the high resolution preview
 * texture with a pinned Color32 buffer, then passes the texture id and buffer address to the
 * plugin and raises frame and camera-ready events. Hotspots are mirrored in a managed dictionary
 * so they can be re-registered after a pause, and Stop releases textures, handles and hotspots.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices; // This is required for accessing functions from the plugin

/// <summary>
/// Every field and method is static, so one capture session is shared by the whole process.
/// </summary>
public class MotionSkeleton 
{
	[DllImport ("SkeletonMotion")]
	private static extern float _getBodyX();
	
	[DllImport ("SkeletonMotion")]
	private static extern float _getHeadX();
	[DllImport ("SkeletonMotion")]
	private static extern float _getHeadY();
	
	[DllImport ("SkeletonMotion")]
	private static extern float _getRHandX();
	[DllImport ("SkeletonMotion")]
	private static extern float _getRHandY();
	
	[DllImport ("SkeletonMotion")]
	private static extern float _getLHandX();
	[DllImport ("SkeletonMotion")]
	private static extern float _getLHandY();

	[DllImport ("SkeletonMotion")]
	private static extern float _getCaptureFPS();

	[DllImport ("SkeletonMotion")]
	private static extern int _StartDeviceCapture();
	[DllImport ("SkeletonMotion")]
	private static extern int _StopDeviceCapture();

	[DllImport ("SkeletonMotion")]
	private static extern int _UpdateTexture(IntPtr outcolors, int width, int height, float time);
	
	[DllImport ("SkeletonMotion")]
	private static extern int _UpdateTextureEx(int texId, IntPtr outcolors, int width, int height, float time);

	[DllImport ("SkeletonMotion")]
	private static extern int _getOutputWidth();
	[DllImport ("SkeletonMotion")]
	private static extern int _getOutputHeight();
	[DllImport ("SkeletonMotion")]
	private static extern int _getHighOutputWidth();
	[DllImport ("SkeletonMotion")]
	private static extern int _getHighOutputHeight();
	[DllImport("SkeletonMotion")]
	private static extern void _EnableHighPreview(int state);
				        
	[DllImport ("SkeletonMotion")]
	private static extern float _getWidth();
	
	[DllImport ("SkeletonMotion")]
	private static extern float _getActBody(int duration);
	[DllImport ("SkeletonMotion")]
	private static extern float _getActBodyC(int duration);
	
	[DllImport ("SkeletonMotion")]
	private static extern float _getActRHandX(int duration);
	[DllImport ("SkeletonMotion")]
	private static extern float _getActRHandY(int duration);
	[DllImport ("SkeletonMotion")]
	private static extern int _getActisRHandUp(int duration);
	
	[DllImport ("SkeletonMotion")]
	private static extern float _getActLHandX(int duration);
	[DllImport ("SkeletonMotion")]
	private static extern float _getActLHandY(int duration);
	[DllImport ("SkeletonMotion")]
	private static extern int _getActisLHandUp(int duration);
	[DllImport ("SkeletonMotion")]
	public static extern int _getActisRHandRight(int duration);
	[DllImport ("SkeletonMotion")]
	public static extern int _getActisLHandLeft(int duration);
	[DllImport ("SkeletonMotion")]
	public static extern void _reset();
	[DllImport ("SkeletonMotion")]
	public static extern float _getGlobalActivity();

	[DllImport ("SkeletonMotion")]
	private static extern int _addHotSpot(float x1, float y1, float x2, float y2);
	[DllImport ("SkeletonMotion")]
	private static extern int _updateHotSpot(int hotspotID, float x1, float y1, float x2, float y2);
	[DllImport ("SkeletonMotion")]
	private static extern int _removeHotSpot(int hotspotID);
	[DllImport ("SkeletonMotion")]
	private static extern float _testHotSpot(int hotspotID);
	
	[DllImport ("SkeletonMotion")]	
	private static extern void _setOutputDisplayType(int type);

	[DllImport ("SkeletonMotion")]
	private static extern void _setRotate180(int rotate);

	[DllImport ("SkeletonMotion")]
	private static extern float _getBoundX1();
	[DllImport ("SkeletonMotion")]
	private static extern float _getBoundX2();
	[DllImport ("SkeletonMotion")]
	private static extern float _getBoundY1();
	[DllImport ("SkeletonMotion")]
	private static extern float _getBoundY2();

	// states
	private static bool s_bInitDone = false;
	/// <summary>
	/// True selects the low resolution texture and buffer, false the high one; Stop resets it to
	/// true.
	/// </summary>
	private static bool m_LowPreviewTexture = true;	// state of the output canvas
	
	// variables
	private static Texture2D m_LowTexture = null;
	private static Color32[] m_LowPixels = null;
	/// <summary>
	/// Pins m_LowPixels so the address handed to the plugin stays valid while the garbage collector
	/// runs; it is freed in ReleaseLowVideoCapture.
	/// </summary>
	private static GCHandle m_LowPixelsHandle;

	private static Color32[] m_HighPixels = null;
	private static GCHandle m_HighPixelsHandle;
	private static Texture2D m_HighTexture = null;

	/// <summary>
	/// Managed copy of a hotspot: id is the plugin's current id, and rect keeps the corners as x,
	/// y, width and height so the hotspot can be added again after a pause.
	/// </summary>
	private class HotspotData {
		public int id;
		public Rect rect = new Rect();
	}

	/// <summary>
	/// Set when the session starts or the preview mode changes, so that GetPreviewTexture runs
	/// Update first, which creates the texture on demand.
	/// </summary>
	private static bool updtRequired = true;
	/// <summary>
	/// Last value passed to setOutputDisplayType, starting at 0; it is not read back from the
	/// plugin.
	/// </summary>
	private static int _outputType = 0;

	public static bool isActive() {
		return s_bInitDone;
	}
	private static Dictionary<int, HotspotData> s_hotspotsList = new Dictionary<int, HotspotData>();
	
	/// <summary>
	/// Preview mode saved at pause time, because Stop forces m_LowPreviewTexture back to true.
	/// </summary>
	private static bool s_prevLowPreviewTexture = false;
	private static bool s_bRunning = false;

	public static void OnApplicationPause(bool a_Pause)
	{
		if (!s_bRunning) return;
		if (a_Pause) {
			s_prevLowPreviewTexture = m_LowPreviewTexture;
			// The dictionary is swapped out so Stop clears an empty one, and the registered
			// hotspots survive for re-registration on resume.
			Dictionary<int, HotspotData> stList = s_hotspotsList;
			s_hotspotsList = new Dictionary<int, HotspotData>();
			Stop();
			s_hotspotsList = stList;
			// Restored because Stop cleared it; without it, the resume call would return at the
			// guard above.
			s_bRunning = true;
		} else {
			Start();
			
			// Stop left the low preview active, so this only switches when the high preview was
			// on; for a low preview it returns at once.
			EnableHighPreview(!s_prevLowPreviewTexture);
			foreach (KeyValuePair<int, HotspotData> pair in s_hotspotsList) {
				// The plugin issues fresh ids, so the stored id is replaced while the dictionary
				// key keeps the id callers already hold; for example, key 3 may now map to plugin
				// id 7.
				pair.Value.id = _addHotSpot(pair.Value.rect.x, pair.Value.rect.y, (pair.Value.rect.x + pair.Value.rect.width), (pair.Value.rect.y+pair.Value.rect.height));
			}
			s_bRunning = true;
		}
	}

	public enum CameraCheck {
		CHECK_NOT = 0,
		CHECK_DONE = 1,
		CHECK_IN_BUILD = 2
	};

	public static bool Start() {
		if (s_bInitDone)  { // verify plugin is not already started
			ShowPluginAlert("MotionSkeleton is already started");
			return false;
		}
		// Cleared so OnCameraReady fires again for the first frame of this session.
		firstFrameDisplayed = false;
		// A negative result aborts the start and leaves every guarded getter on its defaults.
		if (StartDeviceCapture() < 0)
			return false;
		s_bInitDone = true;
		updtRequired = true;
		s_bRunning = true;

		ShowPluginAlert("MotionSkeleton started");
		return true;
	}

	public static bool Stop() {
		// Cleared first, so the guarded getters and UpdateTexture stop calling into the plugin
		// during teardown.
		s_bInitDone = false;
		s_hotspotsList.Clear();

		StopDeviceCapture();
		firstFrameDisplayed = false;
		ReleaseLowVideoCapture();
		ReleaseHighVideoCapture();
		s_bRunning = false;
		m_LowPreviewTexture = true;
		ShowPluginAlert("MotionSkeleton stopped");
		
		// s_bInitDone was just set to false, so this returns true.
		return !s_bInitDone;
	}

	public static void EnableHighPreview(bool state) {	
		// Does nothing when the requested mode is already active; for example, state true while
		// m_LowPreviewTexture is false returns here.
		if (m_LowPreviewTexture == !state) return;
		// Calls the plugin's reset before the resolution is switched.
		Reset();

		m_LowPreviewTexture = !state;
		if (m_LowPreviewTexture)
			_EnableHighPreview(0);
		else
			_EnableHighPreview(1);
		updtRequired = true;
		if (OnPreviewTextureChanged != null) {
			// Because updtRequired is set, GetPreviewTexture runs Update here, so subscribers get
			// the newly created texture, or null if the plugin reports no size yet.
			OnPreviewTextureChanged(GetPreviewTexture());
		}
	
		// Makes sure the texture is created and sent to the plugin even when no handler is
		// attached.
		Update ();	

	}

	public static bool isHighPreviewEnabled() {
		return !m_LowPreviewTexture;
	}

	public static void Update() {  // texture must be updated in the update loop
		if (!s_bInitDone) return;

		// Only the two landscape orientations change the rotation; portrait, face up and unknown
		// orientations keep the last setting sent.
		if (Input.deviceOrientation == DeviceOrientation.LandscapeLeft) {
			_setRotate180(0);
		} else if (Input.deviceOrientation == DeviceOrientation.LandscapeRight) {
			_setRotate180(1);
		}

		updtRequired = false;

		// Textures are created lazily; if the plugin reports a zero or negative size, creation
		// returns null and the next Update tries again.
		if (m_LowPreviewTexture && m_LowTexture == null) {
			CreateLowVideoCapture();
		}
		if (!m_LowPreviewTexture && m_HighTexture == null) {
			CreateHighVideoCapture();
		}
		if (m_LowPreviewTexture) {
			if (m_LowTexture != null) {
				// The native texture id, the pinned buffer's address and the frame delta go to the
				// plugin together.
				UpdateTexture(m_LowTexture.GetNativeTextureID(), m_LowPixelsHandle.AddrOfPinnedObject(),
				              m_LowTexture.width, m_LowTexture.height, Time.deltaTime);
			}
		} else {
			if (m_HighTexture != null) {
				UpdateTexture(m_HighTexture.GetNativeTextureID(), m_HighPixelsHandle.AddrOfPinnedObject(),
				              m_HighTexture.width, m_HighTexture.height, Time.deltaTime);
			}
		}
	}
	
	/// <summary>
	/// Copies the pinned pixel buffer onto the active texture and uploads it with Apply; the
	/// texture of the other resolution is left untouched.
	/// </summary>
	private static void ForceTextureSynch() {	// force texture synchronisation because the color pixels have been updated
		if (m_LowPreviewTexture) {
			if (m_LowTexture != null) {
				m_LowTexture.SetPixels32(m_LowPixels);
				m_LowTexture.Apply();
			}
		} else {
			if (m_HighTexture != null) {
				m_HighTexture.SetPixels32(m_HighPixels);
				m_HighTexture.Apply();
			}			
		}
	}

	/// <summary>
	/// Returns the pinned array itself, the same one whose address the plugin receives, or null
	/// before the texture exists.
	/// </summary>
	public static Color32[] GetTextureColor() {
		ForceTextureSynch();
		if (m_LowPreviewTexture) {
			if (m_LowPixels != null)
				return m_LowPixels;
		} else {
			if (m_HighPixels != null)
				return m_HighPixels;
		}
		return null;
	}

	private static Texture2D CreateLowVideoCapture()
	{
		if (!s_bInitDone) {
			ShowPluginAlert("MotionSkeleton MUST be started");
			return null;
		}
		int resx = _getOutputWidth();
		int resy = _getOutputHeight();
		if (resx <= 0 || resy <= 0)
		{
			return null;
		}

		// ARGB32 without mipmaps, sized to the plugin's low output dimensions.
		m_LowTexture = new Texture2D(resx, resy, TextureFormat.ARGB32, false);
		m_LowTexture.filterMode = FilterMode.Bilinear;
		m_LowTexture.Apply();

		// GetPixels32 yields exactly width times height entries, for example 76800 for a 320x240
		// output, which matches the size passed to the plugin.
		m_LowPixels = m_LowTexture.GetPixels32();
		m_LowPixelsHandle = GCHandle.Alloc(m_LowPixels, GCHandleType.Pinned);

		return m_LowTexture;			
	}

	private static Texture2D CreateHighVideoCapture()
	{
		if (!s_bInitDone) {
			ShowPluginAlert("MotionSkeleton MUST be started");
			return null;
		}
		int resx = _getHighOutputWidth();
		int resy = _getHighOutputHeight();
		if (resx <= 0 || resy <= 0)
		{
			return null;
		}
		
		// The fifth argument requests a linear texture, unlike the low texture, and no filter mode
		// is set.
		m_HighTexture = new Texture2D(resx, resy, TextureFormat.ARGB32, false, true);
		m_HighTexture.Apply();

		m_HighPixels = m_HighTexture.GetPixels32();
		m_HighPixelsHandle = GCHandle.Alloc(m_HighPixels, GCHandleType.Pinned);
		
		return m_HighTexture;			
	}

	private static void ReleaseLowVideoCapture() {
		// The handle is only allocated together with the texture, so it is freed only when a
		// texture exists; freeing an unallocated GCHandle throws.
		if (m_LowTexture != null) {
			m_LowPixelsHandle.Free();
			UnityEngine.Object.Destroy(m_LowTexture);
		}
		m_LowPixels = null;
		m_LowTexture = null;
	}

	private static void ReleaseHighVideoCapture() {
		if (m_HighTexture != null) {
			m_HighPixelsHandle.Free();
			UnityEngine.Object.Destroy(m_HighTexture);
		}
		m_HighPixels = null;
		m_HighTexture = null;
	}

	/// <summary>
	/// Returns the current preview texture
	/// </summary>
	public static Texture2D GetPreviewTexture() {
		if (!s_bInitDone) {
			ShowPluginAlert("MotionSkeleton MUST be started");
			return null;
		}

		if (updtRequired) {
			Update();
		}

		if (m_LowPreviewTexture)
			return m_LowTexture;

		return m_HighTexture;
	}

	public static void ShowPluginAlert(string message)
	{
	    // Messages are logged only in the macOS and Windows editors; builds stay silent.
	    if (UnityEngine.Application.platform == RuntimePlatform.OSXEditor ||
	        UnityEngine.Application.platform == RuntimePlatform.WindowsEditor) {
		    Debug.Log(message);
	    }
	}
	
	public static float getBodyX()
	{
		// Before Start, the position getters return 0.5f without calling the plugin.
		if (!s_bInitDone)
			return 0.5f;

		return _getBodyX();
	}
	
	public static float getHeadX()
	{
		if (!s_bInitDone)
			return 0.5f;

		return _getHeadX();
	}
	
	public static float getHeadY()
	{
		if (!s_bInitDone)
			return 0.5f;

		return _getHeadY();
	}

	public static float getLHandX()
	{
		if (!s_bInitDone)
			return 0.5f;

		return _getLHandX();
	}

	public static float getLHandY()
	{
		if (!s_bInitDone)
			return 0.5f;

		return _getLHandY();
	}

	public static float getRHandX()
	{
		if (!s_bInitDone)
			return 0.5f;

		return _getRHandX();
	}

	public static float getRHandY()
	{
		if (!s_bInitDone)
			return 0.5f;

		return _getRHandY();
	}

	public static float getCaptureFPS()
	{
		if (!s_bInitDone)
			return 0.0f;

		return _getCaptureFPS();
	}

	public static CameraCheck CameraCheckDone() {
		// _CameraCheckDone returns 1, so this always reports CHECK_DONE.
		return (CameraCheck)_CameraCheckDone();
	}

	public static void TriggerCameraPermission() {
		// The managed method it calls has an empty body.
		_TriggerCameraPermission();
	}

	private static int _CameraCheckDone() {
		return 1;
	}

	private static void _TriggerCameraPermission() {
	}
	
	private static int StartDeviceCapture() {
		return _StartDeviceCapture();
	}
	
	private static int StopDeviceCapture() {
		return _StopDeviceCapture();
	}
	
	public static void Reset() {
		// Calls the plugin with no started check, as do getGlobalActivity and the bound getters.
		_reset();
	}
	
	public static float getGlobalActivity() {
		return _getGlobalActivity();
	}
	
	public static Action OnPreviewFrameChanged;
	public static Action<Texture2D> OnPreviewTextureChanged;
	public static Action OnCameraReady;
	private static bool firstFrameDisplayed = false;

	private static void UpdateTexture(int texId, IntPtr outcolors, int width, int height, float time) {
		if (!s_bInitDone)
			return;
		// A result of 1 counts as a new frame: OnPreviewFrameChanged fires on each one, and
		// OnCameraReady fires only on the first since the last Start or Stop.
		if (_UpdateTextureEx(texId, outcolors, width, height, time) == 1) {
			if (OnPreviewFrameChanged != null) {
				OnPreviewFrameChanged();
			}
			if (!firstFrameDisplayed) {
				firstFrameDisplayed = true;
				if (OnCameraReady != null) {
					OnCameraReady();
				}
			}
		}
	}

	/// <summary>
	/// Same event handling as the overload above, but without a texture id.
	/// </summary>
	private static void UpdateTexture(IntPtr outcolors, int width, int height, float time) {
		
		if (!s_bInitDone)
			return;
		if (_UpdateTexture(outcolors, width, height, time) == 1) {
			if (OnPreviewFrameChanged != null) {
				OnPreviewFrameChanged();
			}
			if (!firstFrameDisplayed) {
				firstFrameDisplayed = true;
				if (OnCameraReady != null) {
					OnCameraReady();
				}
			}
		}
	}

	public static float getWidth() {
		if (!s_bInitDone)
			return 0.25f;
		return _getWidth ();
	}

	public static float getActBody(int duration) {
		if (!s_bInitDone)
			return 0f;
		return _getActBody (duration);
	}

	public static float getActBodyC(int duration) {
		if (!s_bInitDone)
			return 0f;
		float a = _getActBodyC (duration);
		// The value is kept only when global activity is strictly greater; for example, global 0.4
		// with a at 0.3 returns 0.3, and with a at 0.5 returns 0.
		if (getGlobalActivity() > a)
			return a;
		return 0f;
	}
	
	/// <summary>
	/// The hand activity getters default to a duration of 5 and return 0 before Start.
	/// </summary>
	public static float getActRHandX(int duration = 5) {
		if (!s_bInitDone)
			return 0f;
		return _getActRHandX (duration);
	}

	public static float getActRHandY(int duration = 5) {
		if (!s_bInitDone)
			return 0f;
		return _getActRHandY (duration);
	}

	public static int getActisRHandUp(int duration = 5) {
		if (!s_bInitDone)
			return 0;
		return _getActisRHandUp (duration);
	}

	public static float getActLHandX(int duration = 5) {
		if (!s_bInitDone)
			return 0f;
		return _getActLHandX (duration);
	}
	
	public static float getActLHandY(int duration = 5) {
		if (!s_bInitDone)
			return 0f;
		return _getActLHandY (duration);
	}

	public static int getActisLHandUp(int duration = 5) {
		if (!s_bInitDone)
			return 0;
		return _getActisLHandUp (duration);
	}

	/// <summary>
	/// Unlike the other hand getters, this one and getActisRHandRight have no default duration.
	/// </summary>
	public static int getActisLHandLeft(int duration) {
		if (!s_bInitDone)
			return 0;
		return _getActisLHandLeft (duration);
	}

	public static int getActisRHandRight(int duration) {
		if (!s_bInitDone)
			return 0;
		return _getActisRHandRight (duration);
	}

	public static int getOutputDisplayType() {
		return _outputType;
	}

	public static void setOutputDisplayType(int type) {
		_outputType = type;
		_setOutputDisplayType (type);
	}

	public static int addHotSpot(float x1, float y1, float x2, float y2) {
		// Returns 0 before Start without registering anything.
		if (!s_bInitDone)
			return 0;
		HotspotData st = new HotspotData ();
		st.id = _addHotSpot (x1, y1, x2, y2);
		st.rect = new Rect (x1, y1, (x2 - x1), (y2 - y1));
		// Dictionary.Add throws if the plugin returns an id that is already stored.
		s_hotspotsList.Add(st.id, st);
		return st.id;
	}

	public static bool updateHotSpot(int hotspotID, float x1, float y1, float x2, float y2) {
		if (!s_bInitDone)
			return false;

		HotspotData st;
		
		// Unknown ids return false without calling the plugin.
		if (s_hotspotsList.TryGetValue(hotspotID, out st)) {
			// The stored rect changes before the plugin call, so it is kept even when the plugin
			// returns -1 and this method reports false.
			st.rect.x = x1;
			st.rect.y = y1;
			st.rect.width = (x2 - x1);
			st.rect.height = (y2 - y1);
			return (_updateHotSpot(st.id, x1, y1, x2, y2) == -1 ? false : true);
		} else {
			return false;
		}
	}

	public static bool removeHotSpot(int hotspotID) {
		if (!s_bInitDone)
			return false;

		HotspotData st;
		
		if (s_hotspotsList.TryGetValue(hotspotID, out st)) {
			// Removed from the dictionary before the plugin call, so a -1 result still leaves it
			// unregistered here.
			s_hotspotsList.Remove(hotspotID);
			return (_removeHotSpot(st.id) == -1 ? false : true);
		} else {
			return false;
		}
	}

	public static float testHotSpot(int hotspotID) {
		if (!s_bInitDone)
			return 0.0f;
		
		HotspotData st;
		float val;
		if (s_hotspotsList.TryGetValue(hotspotID, out st)) {
			// Both unknown ids and a stopped session give 0.
			val = _testHotSpot(st.id);
		} else {
			val = 0.0f;
		}
		return val;
	}

	/// <summary>
	/// The bound getters call the plugin even when capture has not started.
	/// </summary>
	public static float getBoundX1() {
		return _getBoundX1();
	}
	public static float getBoundX2() {
		return _getBoundX2();
	}
	public static float getBoundY1() {
		return _getBoundY1();
	}
	public static float getBoundY2() {
		return _getBoundY2();
	}
}

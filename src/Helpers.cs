/*
 * Static helpers grouped in value-type containers for file I/O, path building, scene hierarchy
 * edits and UI component setup, followed by a small editor component and a set of interfaces.
 * FileHelper.MoveFileWithExtension builds its target path with PathHelper, and TextFileEditor
 * loads and saves an InputField's text through FileHelper. No helper keeps any state between
 * calls.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public struct FileHelper
{
	/// <summary>
	/// Any failure, such as a missing or unreadable file, yields an empty string, so callers cannot
	/// tell a missing file from an empty one.
	/// </summary>
	public static string ReadAllText(string filePath)
	{
		try
		{
			StreamReader file = File.OpenText(filePath);
			string value = file.ReadToEnd();
			file.Close();
			return value;
		}
		catch
		{
			return string.Empty;
		}
	}
	/// <summary>
	/// FileMode.Create truncates an existing file or creates a new one. A StreamWriter given
	/// Encoding.UTF8 writes a byte order mark first. Unlike ReadAllText, failures reach the caller
	/// as exceptions.
	/// </summary>
	public static void WriteAllText(string text, string filePath)
	{
		try
		{
			FileStream file = new FileStream(filePath, FileMode.Create);
			StreamWriter output = new StreamWriter(file, Encoding.UTF8);
			output.Write(text);
			output.Close();
			file.Close();
		}
		catch
		{
			throw;
		}
	}
	/// <summary>
	/// True when the path names either a file or a directory.
	/// </summary>
	public static bool PathExists(string path)
	{
		return File.Exists(path) || Directory.Exists(path);
	}
	/// <summary>
	/// Walks up the path recursively until it reaches an existing ancestor, then creates each level
	/// on the way back down. Example: for "a/b/c" where only "a" exists, the call for c recurses on
	/// "a/b", whose parent "a" exists, so it creates "a/b", returns true, and c is then created.
	/// </summary>
	public static bool EnsureDirectory(string path)
	{
		//This directory already exists, we have nothing more to do.
		if (System.IO.Directory.Exists(path))
		{
			return true;
		}
		string parentPath = string.Empty;
		try
		{
			// Invalid path characters throw here and give false. A root with no parent has a null
			// Directory, which also ends in false.
			parentPath = new FileInfo(path).Directory.FullName;
		}
		catch
		{
			return false;
		}
		//The parent directory exists, therefore we can create the directory.
		if (System.IO.Directory.Exists(parentPath))
		{
			try
			{
				System.IO.Directory.CreateDirectory(path);
				return true;
			}
			catch
			{
				return false;
			}
		}
		//Else parse the parent for existing or creation.
		bool parent = EnsureDirectory(parentPath);
		//If we failed to create the parent, quit.
		if (!parent)
		{
			return false;
		}
		//Now, attempt to create the directory again.
		try
		{
			System.IO.Directory.CreateDirectory(path);
			return true;
		}
		catch
		{
			return false;
		}
	}
	/// <summary>
	/// Returns true even when nothing exists at the path. Directories are deleted with all their
	/// contents.
	/// </summary>
	public static bool DeletePath(string path)
	{
		try
		{
			if (File.Exists(path))
			{
				File.Delete(path);
			}
			else if (System.IO.Directory.Exists(path))
			{
				System.IO.Directory.Delete(path, true);
			}
			return true;
		}
		catch
		{
			return false;
		}
	}
	/// <summary>
	/// Renames within the file's own directory and appends the old extension when newName's
	/// extension differs. Example: "x/song.mp3" with "track" becomes "x/track.mp3", and with
	/// "track.wav" becomes "x/track.wav.mp3". Any exception from File.Move, such as an existing
	/// destination, gives false.
	/// </summary>
	public static bool MoveFileWithExtension(string path, string newName)
	{
		try
		{
			string extension = Path.GetExtension(path);
			if (extension != Path.GetExtension(newName))
			{
				newName += extension;
			}
			File.Move(path, PathHelper.CombinePaths(PathHelper.GetFileDirectory(path), newName));
			return true;
		}
		catch
		{
			return false;
		}
	}
}
public struct PathHelper
{
	public static string GetFullPath(string path)
	{
		try
		{
			FileInfo file = new FileInfo(path);
			return file.FullName;
		}
		catch
		{
			return string.Empty;
		}
	}
	/// <summary>
	/// Folds Path.Combine from left to right, so a rooted segment later in the list discards
	/// everything before it. An empty argument list gives an empty string.
	/// </summary>
	public static string CombinePaths(params string[] paths)
	{
		string combinedPath = string.Empty;
		for (int i = 0; i < paths.Length; i++)
		{
			combinedPath = Path.Combine(combinedPath, paths[i]);
		}
		return combinedPath;
	}
	/// <summary>
	/// The path must be absolute, because Uri throws on a relative string. Spaces come out
	/// percent-encoded in the file URI.
	/// </summary>
	public static string ToUriString(string path)
	{
		return new Uri(path).AbsoluteUri;
	}
	public static string CombineToUriString(params string[] paths)
	{
		return ToUriString(CombinePaths(paths));
	}
	/// <summary>
	/// The path is treated as a file, and its containing directory is resolved to a full path
	/// against the current directory. Failure gives an empty string.
	/// </summary>
	public static string GetFileDirectory(string path)
	{
		try
		{
			FileInfo file = new FileInfo(path);
			return file.Directory.FullName;
		}
		catch
		{
			return String.Empty;
		}
	}
	/// <summary>
	/// The path is treated as a directory. A root has a null Parent, which throws and gives an
	/// empty string.
	/// </summary>
	public static string GetParentDirectory(string path)
	{
		try
		{
			DirectoryInfo directory = new DirectoryInfo(path);
			return directory.Parent.FullName;
		}
		catch
		{
			return String.Empty;
		}
	}
}
public struct TransformHelper
{
	/// <summary>
	/// A null parent gives null, and an empty name gives the parent itself. The new child's local
	/// position, rotation and scale are reset so it sits at the parent's origin.
	/// </summary>
	public static Transform FindOrCreateChild(Transform _parent, string _objectName)
	{
		if (_parent)
		{
			if (string.IsNullOrEmpty(_objectName))
			{
				return _parent;
			}
			Transform obj = _parent.Find(_objectName);
			if (obj)
			{
				return obj;
			}
			GameObject gameObject = new GameObject(_objectName);
			gameObject.transform.SetParent(_parent);
			gameObject.transform.localPosition = Vector3.zero;
			gameObject.transform.localRotation = Quaternion.identity;
			gameObject.transform.localScale = Vector3.one;
			return gameObject.transform;
		}
		return null;
	}
	/// <summary>
	/// First tries the whole string with Transform.Find, which understands '/' separators.
	/// Otherwise it splits on both slash kinds and finds or creates one level at a time. Example:
	/// "UI/Panel/Label" with only UI present reuses UI, then creates Panel and Label. Empty
	/// segments, as in "a//b", return the current transform and are skipped.
	/// </summary>
	public static Transform FindOrCreatePath(Transform _parent, string _tree)
	{
		if (_parent)
		{
			if (string.IsNullOrEmpty(_tree))
			{
				return _parent;
			}
			Transform check = _parent.Find(_tree);
			if (check)
			{
				return check;
			}
			string[] tree = _tree.Split('\\', '/');
			Transform obj = _parent;
			foreach (string tPath in tree)
			{
				obj = FindOrCreateChild(obj, tPath);
			}
			return obj;
		}
		return null;
	}

	/// <summary>
	/// The loop ends because DestroyImmediate detaches the child at once, lowering childCount.
	/// Passing true permits destroying asset objects as well.
	/// </summary>
	public static void DestroyChildren(Transform targetTransform)
	{
		while (targetTransform.childCount > 0)
		{
			UnityEngine.Object.DestroyImmediate(targetTransform.GetChild(0).gameObject, true);
		}
	}
	/// <summary>
	/// Only ancestors are checked, so a transform that holds a Canvas itself but has no Canvas
	/// above it returns false.
	/// </summary>
	public static bool IsInsideCanvas(Transform _child)
	{
		while(_child.parent)
		{
			_child = _child.parent;
			if (_child.GetComponent<Canvas>())
			{
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// Reuses the first Canvas that FindObjectOfType returns. A new canvas gets an overlay render
	/// mode, a scaler and a raycaster so its UI can receive pointer input.
	/// </summary>
	public static Transform GetOrCreateCanvas()
	{
		Canvas canvas = UnityEngine.Object.FindObjectOfType<Canvas>();
		if (canvas)
		{
			return canvas.transform;
		}
		GameObject newCanvas = new GameObject("Canvas");
		canvas = newCanvas.AddComponent<Canvas>();
		canvas.renderMode = RenderMode.ScreenSpaceOverlay;

		newCanvas.AddComponent<CanvasScaler>();
		newCanvas.AddComponent<GraphicRaycaster>();
		
		return newCanvas.transform;
	}

	/// <summary>
	/// The child count is read once and index 0 is destroyed each time, because each destroy shifts
	/// the remaining children down. Unlike DestroyChildren, assets may not be destroyed here.
	/// </summary>
	public static void Clear(Transform _transform)
	{
		for(int count = _transform.childCount, i = 0; i < count; i++)
		{
			UnityEngine.Object.DestroyImmediate(_transform.GetChild(0).gameObject, false);
		}
	}
}
public struct UiStyleHelper
{
	/// <summary>
	/// _anchors packs (minX, minY, maxX, maxY) and _anchPos packs (x, y, width delta, height
	/// delta). Example: anchors (0,0,1,1) with _anchPos (0,0,-20,-20) stretches the rect to the
	/// parent with a 10 unit inset on every side. Rotation and scale are reset after parenting.
	/// </summary>
	public static void SetRectLayout(RectTransform _rect, Transform _parent, Vector4 _anchors, Vector4 _anchPos, Vector2 _pivot)
	{
		_rect.SetParent(_parent);
		_rect.anchorMin = new Vector2(_anchors.x, _anchors.y);
		_rect.anchorMax = new Vector2(_anchors.z, _anchors.w);
		_rect.pivot = _pivot;
		_rect.anchoredPosition3D = new Vector3(_anchPos.x, _anchPos.y, 0);
		_rect.sizeDelta = new Vector2(_anchPos.z, _anchPos.w);
		
		_rect.rotation = Quaternion.identity;
		_rect.localScale = Vector3.one;
	}
	/// <summary>
	/// true for _overflowH lets text run past the width instead of wrapping, and true for
	/// _overflowV lets it run past the height instead of truncating.
	/// </summary>
	public static void Text(Text _text, string _txt, int _size, Color _colour, TextAnchor _alignment, bool _richTxt, bool _overflowH, bool _overflowV, bool _raycast, FontStyle _fontStyle = FontStyle.Normal)
	{
		_text.text = _txt;
		_text.fontSize = _size;
		_text.color = _colour;
		_text.alignment = _alignment;
		_text.raycastTarget = _raycast;
		_text.supportRichText = _richTxt;
		_text.horizontalOverflow = (_overflowH) ? HorizontalWrapMode.Overflow : HorizontalWrapMode.Wrap;
		_text.verticalOverflow = (_overflowV) ? VerticalWrapMode.Overflow : VerticalWrapMode.Truncate;
		_text.fontStyle = _fontStyle;
	}
	/// <summary>
	/// fillCenter is set to true on every call.
	/// </summary>
	public static void ApplyImageStyle(Image _image, Sprite _texture, Color _col, Image.Type _type, bool _raycast, bool _pAspect = false)
	{
		_image.sprite = _texture;
		_image.color = _col;
		_image.type = _type;
		_image.raycastTarget = _raycast;
		_image.preserveAspect = _pAspect;
		_image.fillCenter = true;
	}
	/// <summary>
	/// The same distance is used on both axes. With useGraphicAlpha off, the outline's alpha does
	/// not follow the graphic's alpha.
	/// </summary>
	public static void ApplyOutlineStyle(Outline _shadow, Color _col, float _dis)
	{
		_shadow.effectColor = _col;
		_shadow.effectDistance = Vector2.one * _dis;
		_shadow.useGraphicAlpha = false;
	}
	/// <summary>
	/// _type true gives elastic overshoot and false clamps to the content bounds. Both scrollbars
	/// hide automatically when the content fits.
	/// </summary>
	public static void ConfigureScrollRect(ScrollRect _scroll, RectTransform _view, RectTransform _content, bool _type, Scrollbar _vScroll = null, Scrollbar _hScroll = null, bool _horizontal = false, bool _vertical = true)
	{
		_scroll.horizontal = _horizontal;
		_scroll.vertical = _vertical;
		_scroll.movementType = (_type) ? ScrollRect.MovementType.Elastic : ScrollRect.MovementType.Clamped;
		_scroll.viewport = _view;
		_scroll.content = _content;
		_scroll.horizontalScrollbar = _hScroll;
		_scroll.verticalScrollbar = _vScroll;
		_scroll.elasticity = 0.1f; // How much the content will drag / overshoot
		_scroll.inertia = true;
		_scroll.decelerationRate = 0.135f; // Only used when inertia is enabled
		_scroll.scrollSensitivity = 14.0f; // Only used with scroll wheel.
		_scroll.verticalScrollbarVisibility = ScrollRect.ScrollbarVisibility.AutoHide;
		_scroll.horizontalScrollbarVisibility = ScrollRect.ScrollbarVisibility.AutoHide;
	}
	/// <summary>
	/// The layout always controls child width and height, so children are sized by their layout
	/// properties.
	/// </summary>
	public static void ConfigureVerticalLayout(VerticalLayoutGroup _layout, RectOffset _padding, float _spacing = 0, bool _expandW = true, bool _expandH = true, TextAnchor _alignment = TextAnchor.UpperLeft)
	{
		_layout.padding = _padding;
		_layout.spacing = _spacing;
		_layout.childForceExpandHeight = _expandH;
		_layout.childForceExpandWidth = _expandW;
		_layout.childControlWidth = true;
		_layout.childControlHeight = true;
		_layout.childAlignment = _alignment;
	}
	public static void SetContentSizeFit(ContentSizeFitter _fitter, ContentSizeFitter.FitMode _fitWidth, ContentSizeFitter.FitMode _fitHeight)
	{
		_fitter.horizontalFit = _fitWidth;
		_fitter.verticalFit = _fitHeight;
	}
	/// <summary>
	/// A vertical bar runs bottom to top, and a horizontal one runs left to right.
	/// </summary>
	public static void ConfigureScrollbar(Scrollbar _bar, RectTransform _handle, bool _vertical)
	{
		_bar.handleRect = _handle;
		_bar.direction = (_vertical) ? Scrollbar.Direction.BottomToTop : Scrollbar.Direction.LeftToRight;
	}
	public static void SetInputFieldText(InputField _inputfield, Text _text, string _default)
	{
		_inputfield.textComponent = _text;
		_inputfield.text = _default;
	}
	public static void Dropdown(Dropdown _dropdown, RectTransform _template, Text _caption, Text _item)
	{
		_dropdown.template = _template;
		_dropdown.captionText = _caption;
		_dropdown.itemText = _item;
	}
	/// <summary>
	/// With _transition false, the toggle shows no colour change on hover or press.
	/// </summary>
	public static void ConfigureToggle(Toggle _toggle, Image _checkmark, bool _transition = true, ToggleGroup _group = null)
	{
		_toggle.graphic = _checkmark;
		_toggle.transition = (_transition) ? Selectable.Transition.ColorTint : Selectable.Transition.None;
		_toggle.group = _group;
	}
	public static void ConfigureLayoutElement(LayoutElement _element, float _minWidth, float _minHeight, bool _ignore = false)
	{
		_element.minWidth = _minWidth;
		_element.minHeight = _minHeight;
		_element.ignoreLayout = _ignore;
	}
}
/// <summary>
/// A failed load leaves the field empty, and a failed save throws to the caller.
/// </summary>
public class TextFileEditor : MonoBehaviour
{
	public InputField textField;
	public void LoadTextFile(string path)
	{
		textField.text = FileHelper.ReadAllText(path);
	}
	public void SaveTextFile(string path)
	{
		FileHelper.WriteAllText(textField.text, path);
	}
}
public interface IShareService
{
	void Share(ShareLauncher.ShareKind type, string sharedContent, UnityAction<bool> successfullShareEvent);
	void Cancel();
}
public interface ILifecycle
{
	void OnEnable();
	void Update();
	void Refresh();
}
public interface ICatalog
{
	bool IsAvailable(string _path);
	int GetCount();
	string GetLabel();
}
public interface IAudioPlayer
{
	bool TryOpen(string _path, long _frame, string _audioPath);
	bool OpenBytes(byte[] _rawData);
	void Stop();
	void SetLooping(bool _enable);
	bool IsPlaying();
	bool IsPaused();
	bool IsMuted();
	bool IsReady();
	bool IsBuffering();
	bool IsFinished();
	bool IsSeeking();
	bool IsLoopingEnabled();
	void Play();
	void Pause();
	void Restart();
	void Rewind();
	void SetPitch(float _pitch);
	void SetBalance(float _balance);
	float GetBalance();
	float GetPitch();
	void SetPan(float _pan);
	void SetMuted(bool _muted);
	bool IsAvailable();
	void SetVolume(float _volume);
	void SetTime(float _time);
	float GetDuration();
	float GetPosition();
	int GetChannelCount();
	void SetChannel(int _trackID);
	int GetSampleRate();
	void SetBufferSize(int _size);
	float GetVolume();
	int GetBufferLength();
	bool TryGetSpectrum(int _track, ref float x, ref float y);
	void SetTextureFilter(FilterMode _filter = FilterMode.Bilinear, TextureWrapMode _wrap = TextureWrapMode.Clamp, int _anisoLevel = 1);
	void ReadSamples(float[] _in, int _len, int _channels);
	int GetFrameCount();
	void SetRotation(Quaternion _rotation);
	void Dispose();
	void SetEnabled(bool _enable);
	void SetPosition(float _height, float _depth);
	void SetOrientation(Quaternion _rotation);
	void Release();
	bool Render(Camera _camera, int _eye);
}
public interface IAudioInput
{
	float GetLoudness();
	int GetDeviceId();
	int GetSampleCount();
	Rect GetViewport();
	float GetAverageLevel();
	float GetPeakLevel();
	bool IsRecording();
	bool IsConnected();
	int GetIndex();
	string GetDeviceName(int index);
	string GetDefaultName();
	int GetMaxFrequency();
	int GetMinFrequency();
	string GetProductName(int index);
	string GetDriverName();
	int GetLatency();
	string GetInterfaceName();
	bool IsDefault();
	bool IsInput();
	float[] GetSpectrum();
}
public interface IFrameSource
{
	int GetWidth();
	Texture GetTexture(int _index = 0);
	int GetHeight();
	long GetTimestamp();
	bool IsFrameReady();
}
public static class AudioDeviceNames
{
	public const string HtcViveDeviceName = "HTC VIVE USB Audio";
	public const string RiftDeviceName = "Rift Audio";
}
public interface IDocumentHandler
{
	void OpenWith(string path, DocumentOpenMode mode);
	void SaveWith(string path, ShareLauncher.ShareKind type);
}
public interface IRecordQuery
{
	string[] Query(string title, string defaultPath, ExtensionFilter[] filters, bool multiselect);
	string[] QueryNames(string title, string defaultPath, bool multiselect);
	string FindValue(string title, string defaultName, string defaultPath, ExtensionFilter[] filters);
}
public interface IFileBrowser
{
	void OpenFilePanel(string windowTitle, string defaultPath, string filterName, string[] fileExtensions, bool allowMultiSelection, Action<string[]> onComplete);
	void SaveFilePanel(string windowTitle, string defaultPath, string filterName, string[] fileExtensions, Action<string> onComplete);
}
public partial class IntellimarkController : MonoBehaviour
{
    /// <summary>
    /// A concrete subclass of the generic UnityEvent lets Unity serialize the event and show it in
    /// the inspector.
    /// </summary>
    [System.Serializable]
    public class MarkEvent : UnityEvent<MarkType>
    {
    }
}

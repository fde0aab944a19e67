// Stand-in for NGUI's helpers: BetterList, NGUITools, NGUIMath, NGUIText, Localization, RealTime.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Stands in for NGUI's general helpers: the list, math, colour and widget-bounds routines do real
/// work, while sound, depth reordering, text measuring and wrapping, and localisation reloading
/// give fixed results or do nothing.
/// </summary>
public class BetterList<T> : IEnumerable<T>
{
    public T[] buffer;
    public int size;
    public T this[int i] { get => buffer[i]; set => buffer[i] = value; }
    public IEnumerator<T> GetEnumerator() { for (int i = 0; i < size; i++) yield return buffer[i]; }
    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    void Grow() { var n = buffer == null ? 32 : Math.Max(buffer.Length << 1, 32); var b = new T[n]; if (buffer != null && size > 0) Array.Copy(buffer, b, size); buffer = b; }
    public void Clear() => size = 0;
    public void Release() { size = 0; buffer = null; }
    public void Add(T item) { if (buffer == null || size == buffer.Length) Grow(); buffer[size++] = item; }
    public void Insert(int index, T item) { if (buffer == null || size == buffer.Length) Grow(); if (index >= 0 && index < size) { Array.Copy(buffer, index, buffer, index + 1, size - index); buffer[index] = item; size++; } else Add(item); }
    public bool Contains(T item) => IndexOf(item) >= 0;
    public int IndexOf(T item) { for (int i = 0; i < size; i++) if (EqualityComparer<T>.Default.Equals(buffer[i], item)) return i; return -1; }
    public bool Remove(T item) { var i = IndexOf(item); if (i < 0) return false; RemoveAt(i); return true; }
    public void RemoveAt(int index) { if (index < 0 || index >= size) return; size--; Array.Copy(buffer, index + 1, buffer, index, size - index); buffer[size] = default; }
    public T Pop() { if (size == 0) return default; var v = buffer[--size]; buffer[size] = default; return v; }
    public T[] ToArray() { var a = new T[size]; if (size > 0) Array.Copy(buffer, a, size); return a; }
    public delegate int CompareFunc(T left, T right);
    public void Sort(CompareFunc comparer) { if (size > 1) Array.Sort(buffer, 0, size, Comparer<T>.Create((a, b) => comparer(a, b))); }
}

public static class RealTime
{
    public static float time => Time.realtimeSinceStartup;
    public static float deltaTime => Time.unscaledDeltaTime;
}

public static class NGUITools
{
    public static float soundVolume { get; set; } = 1f;
    public static bool fileAccess => true;
    public static string clipboard { get => GUIUtility.systemCopyBuffer; set => GUIUtility.systemCopyBuffer = value; }
    public static Vector2 screenSize => new Vector2(Screen.width, Screen.height);

    public static bool GetActive(Behaviour mb) => mb != null && mb.enabled && mb.gameObject.activeInHierarchy;
    public static bool GetActive(GameObject go) => go != null && go.activeInHierarchy;
    public static void SetActive(GameObject go, bool state) => SetActive(go, state, true);
    public static void SetActive(GameObject go, bool state, bool compatibilityMode) { if (go != null) go.SetActive(state); }
    public static void SetActiveSelf(GameObject go, bool state) { if (go != null) go.SetActive(state); }
    public static void SetActiveChildren(GameObject go, bool state) { foreach (Transform t in go.transform) t.gameObject.SetActive(state); }
    public static GameObject AddChild(GameObject parent) => AddChild(parent, true);
    public static GameObject AddChild(GameObject parent, bool undo)
    {
        var go = new GameObject();
        if (parent != null) { var t = go.transform; t.SetParent(parent.transform, false); t.localPosition = Vector3.zero; t.localRotation = Quaternion.identity; t.localScale = Vector3.one; go.layer = parent.layer; }
        return go;
    }
    public static GameObject AddChild(GameObject parent, GameObject prefab) => AddChild(parent, prefab, -1);
    public static GameObject AddChild(GameObject parent, GameObject prefab, int layer)
    {
        var go = Object.Instantiate(prefab);
        go.name = prefab.name;
        if (parent != null) { var t = go.transform; t.SetParent(parent.transform, false); t.localPosition = Vector3.zero; t.localRotation = Quaternion.identity; t.localScale = Vector3.one; go.layer = layer == -1 ? parent.layer : layer; }
        return go;
    }
    public static GameObject AddChild(this Transform parent, GameObject prefab) => AddChild(parent != null ? parent.gameObject : null, prefab);
    public static T AddChild<T>(GameObject parent) where T : Component { var go = AddChild(parent); go.name = typeof(T).Name; return go.AddComponent<T>(); }
    public static T AddChild<T>(GameObject parent, bool undo) where T : Component => AddChild<T>(parent);
    /// <summary>Puts an existing instance under the parent (local position, rotation and scale kept) and gives it the parent's layer or the one asked.</summary>
    public static GameObject AddInstanceChild(GameObject parent, GameObject instance, int layer = -1)
    {
        if (instance == null) return null;
        if (parent != null) { instance.transform.SetParent(parent.transform, false); SetLayer(instance, layer == -1 ? parent.layer : layer); }
        return instance;
    }
    public static T AddWidget<T>(GameObject go) where T : UIWidget { var w = AddChild<T>(go); w.depth = CalculateNextDepth(go); return w; }
    public static T AddWidget<T>(GameObject go, int depth) where T : UIWidget { var w = AddChild<T>(go); w.depth = depth; return w; }
    public static UISprite AddSprite(GameObject go, UIAtlas atlas, string spriteName) { var s = AddWidget<UISprite>(go); s.atlas = atlas; s.spriteName = spriteName; return s; }
    public static int CalculateNextDepth(GameObject go) { var ws = go.GetComponentsInChildren<UIWidget>(true); return ws.Length == 0 ? 0 : ws.Max(w => w.depth) + 1; }
    public static int CalculateRaycastDepth(GameObject go) { var w = go.GetComponent<UIWidget>(); return w != null ? w.raycastDepth : 0; }
    public static void Destroy(Object obj)
    {
        if (!obj) return;
        if (obj is Transform t) obj = t.gameObject;
        if (obj is GameObject go) go.transform.SetParent(null, true);
        Object.Destroy(obj);
    }
    public static void DestroyImmediate(Object obj) { if (obj) Object.DestroyImmediate(obj); }
    public static void DestroyChildren(this Transform t) { while (t.childCount > 0) { var c = t.GetChild(0); c.SetParent(null, true); Object.Destroy(c.gameObject); } }
    public static void Broadcast(string funcName) { foreach (var go in Object.FindObjectsOfType<GameObject>()) go.SendMessage(funcName, SendMessageOptions.DontRequireReceiver); }
    public static void Broadcast(string funcName, object param) { foreach (var go in Object.FindObjectsOfType<GameObject>()) go.SendMessage(funcName, param, SendMessageOptions.DontRequireReceiver); }
    public static T FindInParents<T>(GameObject go) where T : Component => go != null ? go.GetComponentInParent<T>(true) : null;
    public static T FindInParents<T>(Transform trans) where T : Component => trans != null ? trans.gameObject.GetComponentInParent<T>(true) : null;
    public static bool IsChild(Transform parent, Transform child) => child != null && child.IsChildOf(parent);
    public static void SetLayer(GameObject go, int layer) { go.layer = layer; foreach (Transform t in go.transform) SetLayer(t.gameObject, layer); }
    public static void SetParent(Transform t) => SetParent(t, (Transform)null);
    public static void SetParent(Transform t, GameObject parent) => SetParent(t, parent != null ? parent.transform : null);
    public static void SetParent(Transform t, Transform parent) { t.SetParent(parent, false); }
    public static void SetParent(GameObject child, GameObject parent) => SetParent(child.transform, parent);
    public static void MarkParentAsChanged(GameObject go) { foreach (var r in go.GetComponentsInChildren<UIRect>()) r.ParentHasChanged(); }
    public static Camera FindCameraForLayer(int layer)
    {
        var cam = UICamera.list.Select(c => c.cachedCamera).FirstOrDefault(c => c && (c.cullingMask & (1 << layer)) != 0);
        return cam ?? Camera.allCameras.FirstOrDefault(c => (c.cullingMask & (1 << layer)) != 0) ?? Camera.main;
    }
    public static Color ApplyPMA(Color c) { if (c.a != 1f) { c.r *= c.a; c.g *= c.a; c.b *= c.a; } return c; }
    public static string GetHierarchy(GameObject obj) { var p = obj.name; for (var t = obj.transform.parent; t != null; t = t.parent) p = t.name + "\\" + p; return "\"" + p + "\""; }
    public static T AddMissingComponent<T>(this GameObject go) where T : Component => go.GetComponent<T>() ?? go.AddComponent<T>();
    /// <summary>
    /// These four are empty in this stub, so no widget depth ever changes, unlike NGUI, where they
    /// raise, lower or renumber the depths of the widgets.
    /// </summary>
    public static void BringForward(GameObject go) { }
    public static void PushBack(GameObject go) { }
    public static void NormalizeDepths() { }
    public static void NormalizeWidgetDepths() { }
    public static void MakePixelPerfect(Transform t) { foreach (var w in t.GetComponentsInChildren<UIWidget>()) w.MakePixelPerfect(); }
    public static void UpdateWidgetCollider(GameObject go) { var w = go.GetComponent<UIWidget>(); if (w != null) w.ResizeCollider(); }
    public static void AddWidgetCollider(GameObject go) { if (go.GetComponent<BoxCollider>() == null) go.AddComponent<BoxCollider>(); UpdateWidgetCollider(go); }
    /// <summary>
    /// Every PlaySound overload returns null and plays nothing in this stub, while NGUI plays the
    /// clip through an AudioSource and returns that source; soundVolume is never read here.
    /// </summary>
    public static AudioSource PlaySound(AudioClip clip) => null;
    public static AudioSource PlaySound(AudioClip clip, float volume) => null;
    public static AudioSource PlaySound(AudioClip clip, float volume, float pitch) => null;
    public static string StripSymbols(string text) => NGUIText.StripSymbols(text);
    public static Vector3[] GetSides(this Camera cam) => GetSides(cam, Mathf.Lerp(cam.nearClipPlane, cam.farClipPlane, 0.5f), null);
    public static Vector3[] GetSides(this Camera cam, float depth, Transform relativeTo)
    {
        var c = GetWorldCorners(cam, depth, relativeTo);
        return new[] { Vector3.Lerp(c[0], c[1], 0.5f), Vector3.Lerp(c[1], c[2], 0.5f), Vector3.Lerp(c[2], c[3], 0.5f), Vector3.Lerp(c[3], c[0], 0.5f) };
    }
    public static Vector3[] GetWorldCorners(this Camera cam) => GetWorldCorners(cam, Mathf.Lerp(cam.nearClipPlane, cam.farClipPlane, 0.5f), null);
    public static Vector3[] GetWorldCorners(this Camera cam, float depth, Transform relativeTo)
    {
        var c = new[] { cam.ViewportToWorldPoint(new Vector3(0, 0, depth)), cam.ViewportToWorldPoint(new Vector3(0, 1, depth)), cam.ViewportToWorldPoint(new Vector3(1, 1, depth)), cam.ViewportToWorldPoint(new Vector3(1, 0, depth)) };
        if (relativeTo != null) for (int i = 0; i < 4; i++) c[i] = relativeTo.InverseTransformPoint(c[i]);
        return c;
    }
}

public static class NGUIMath
{
    public static float Lerp(float from, float to, float factor) => from * (1f - factor) + to * factor;
    public static int ClampIndex(int val, int max) => val < 0 ? 0 : val < max ? val : max - 1;
    public static int RepeatIndex(int val, int max) { if (max < 1) return 0; while (val < 0) val += max; while (val >= max) val -= max; return val; }
    public static float WrapAngle(float angle) { while (angle > 180f) angle -= 360f; while (angle < -180f) angle += 360f; return angle; }
    public static float Wrap01(float val) => val - Mathf.FloorToInt(val);
    public static int HexToDecimal(char ch) => Convert.ToInt32(ch.ToString(), 16);
    public static string DecimalToHex24(int num) => (num & 0xFFFFFF).ToString("X6");
    public static string DecimalToHex32(int num) => num.ToString("X8");
    public static int ColorToInt(Color c) { Color32 c32 = c; return (c32.r << 24) | (c32.g << 16) | (c32.b << 8) | c32.a; }
    public static Color IntToColor(int val) { float inv = 1f / 255f; return new Color(inv * ((val >> 24) & 0xFF), inv * ((val >> 16) & 0xFF), inv * ((val >> 8) & 0xFF), inv * (val & 0xFF)); }
    public static Vector2 GetPivotOffset(UIWidget.Pivot pv)
    {
        var v = Vector2.zero;
        if (pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Bottom) v.x = 0.5f;
        else if (pv == UIWidget.Pivot.TopRight || pv == UIWidget.Pivot.Right || pv == UIWidget.Pivot.BottomRight) v.x = 1f;
        if (pv == UIWidget.Pivot.Left || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Right) v.y = 0.5f;
        else if (pv == UIWidget.Pivot.TopLeft || pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.TopRight) v.y = 1f;
        return v;
    }
    public static UIWidget.Pivot GetPivot(Vector2 offset)
    {
        int x = offset.x < 1f / 3f ? 0 : offset.x < 2f / 3f ? 1 : 2, y = offset.y < 1f / 3f ? 2 : offset.y < 2f / 3f ? 1 : 0;
        return (UIWidget.Pivot)(y * 3 + x);
    }
    public static Vector3 ConstrainRect(Vector2 minRect, Vector2 maxRect, Vector2 minArea, Vector2 maxArea)
    {
        var offset = Vector2.zero;
        float contentX = maxRect.x - minRect.x, contentY = maxRect.y - minRect.y, areaX = maxArea.x - minArea.x, areaY = maxArea.y - minArea.y;
        if (contentX > areaX) { var diff = contentX - areaX; minArea.x -= diff; maxArea.x += diff; }
        if (contentY > areaY) { var diff = contentY - areaY; minArea.y -= diff; maxArea.y += diff; }
        if (minRect.x < minArea.x) offset.x += minArea.x - minRect.x;
        if (maxRect.x > maxArea.x) offset.x -= maxRect.x - maxArea.x;
        if (minRect.y < minArea.y) offset.y += minArea.y - minRect.y;
        if (maxRect.y > maxArea.y) offset.y -= maxRect.y - maxArea.y;
        return offset;
    }
    public static Bounds CalculateAbsoluteWidgetBounds(Transform trans)
    {
        if (trans == null) return new Bounds(Vector3.zero, Vector3.zero);
        var widgets = trans.GetComponentsInChildren<UIWidget>();
        if (widgets.Length == 0) return new Bounds(trans.position, Vector3.zero);
        Vector3 vMin = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), vMax = new Vector3(float.MinValue, float.MinValue, float.MinValue);
        foreach (var w in widgets) { if (!w.enabled) continue; foreach (var c in w.worldCorners) { vMin = Vector3.Min(vMin, c); vMax = Vector3.Max(vMax, c); } }
        var b = new Bounds(vMin, Vector3.zero); b.Encapsulate(vMax); return b;
    }
    public static Bounds CalculateRelativeWidgetBounds(Transform trans) => CalculateRelativeWidgetBounds(trans, trans, false);
    public static Bounds CalculateRelativeWidgetBounds(Transform trans, bool considerInactive) => CalculateRelativeWidgetBounds(trans, trans, considerInactive);
    public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content) => CalculateRelativeWidgetBounds(relativeTo, content, false);
    public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content, bool considerInactive, bool considerChildren = true)
    {
        if (content == null || relativeTo == null) return new Bounds(Vector3.zero, Vector3.zero);
        bool any = false;
        Vector3 vMin = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), vMax = new Vector3(float.MinValue, float.MinValue, float.MinValue);
        var widgets = considerChildren ? content.GetComponentsInChildren<UIWidget>(considerInactive) : content.GetComponents<UIWidget>();
        foreach (var w in widgets)
        {
            if (!considerInactive && !w.enabled) continue;
            foreach (var c in w.worldCorners) { var v = relativeTo.InverseTransformPoint(c); vMin = Vector3.Min(vMin, v); vMax = Vector3.Max(vMax, v); any = true; }
        }
        if (!any) return new Bounds(relativeTo.InverseTransformPoint(content.position), Vector3.zero);
        var b = new Bounds(vMin, Vector3.zero); b.Encapsulate(vMax); return b;
    }
    public static Vector3 SpringDampen(ref Vector3 velocity, float strength, float deltaTime)
    {
        if (deltaTime > 1f) deltaTime = 1f;
        float dampeningFactor = 1f - strength * 0.001f; int ms = Mathf.RoundToInt(deltaTime * 1000f);
        float totalDampening = Mathf.Pow(dampeningFactor, ms); var vTotal = velocity * ((totalDampening - 1f) / Mathf.Log(dampeningFactor));
        velocity = velocity * totalDampening; return vTotal * 0.06f;
    }
    public static Vector2 SpringDampen(ref Vector2 velocity, float strength, float deltaTime)
    {
        Vector3 v = velocity; var r = SpringDampen(ref v, strength, deltaTime); velocity = v; return r;
    }
    public static float SpringLerp(float strength, float deltaTime)
    {
        if (deltaTime > 1f) deltaTime = 1f;
        int ms = Mathf.RoundToInt(deltaTime * 1000f); deltaTime = 0.001f * strength; float cumulative = 0f;
        for (int i = 0; i < ms; ++i) cumulative = Mathf.Lerp(cumulative, 1f, deltaTime);
        return cumulative;
    }
    public static float SpringLerp(float from, float to, float strength, float deltaTime) => Mathf.Lerp(from, to, SpringLerp(strength, deltaTime));
    public static Vector2 SpringLerp(Vector2 from, Vector2 to, float strength, float deltaTime) => Vector2.Lerp(from, to, SpringLerp(strength, deltaTime));
    public static Vector3 SpringLerp(Vector3 from, Vector3 to, float strength, float deltaTime) => Vector3.Lerp(from, to, SpringLerp(strength, deltaTime));
    public static Quaternion SpringLerp(Quaternion from, Quaternion to, float strength, float deltaTime) => Quaternion.Slerp(from, to, SpringLerp(strength, deltaTime));
    public static float RotateTowards(float from, float to, float maxAngle) { var diff = WrapAngle(to - from); if (Mathf.Abs(diff) > maxAngle) diff = maxAngle * Mathf.Sign(diff); return from + diff; }
    /// <summary>
    /// Returns the position unchanged in this stub, whereas NGUI converts a screen position into
    /// pixel coordinates local to relativeTo.
    /// </summary>
    public static Vector2 ScreenToPixels(Vector2 pos, Transform relativeTo) => pos;
    public static Vector3 WorldToLocalPoint(Vector3 worldPos, Camera worldCam, Camera uiCam, Transform relativeTo)
    {
        worldPos = worldCam.WorldToViewportPoint(worldPos); worldPos = uiCam.ViewportToWorldPoint(worldPos);
        return relativeTo == null ? worldPos : relativeTo.InverseTransformPoint(worldPos);
    }
}

public static class NGUIText
{
    public enum Alignment { Automatic, Left, Center, Right, Justified }
    public static UIFont bitmapFont;
    public static Font dynamicFont;
    public static int fontSize = 16;
    public static float fontScale = 1f, pixelDensity = 1f;
    public static FontStyle fontStyle = FontStyle.Normal;
    public static Alignment alignment = Alignment.Left;
    public static Color tint = Color.white;
    public static int rectWidth = 1000000, rectHeight = 1000000, regionWidth = 1000000, regionHeight = 1000000, maxLines;
    public static bool gradient, encoding, premultiply;
    public static float spacingX, spacingY;
    /// <summary>
    /// Update and Prepare are empty here, so no font data is gathered before the measuring calls
    /// below, unlike NGUI, where they read size and glyph information from the current font.
    /// </summary>
    public static void Update() { }
    public static void Update(bool request) { }
    public static void Prepare(string text) { }
    public static string StripSymbols(string text) => System.Text.RegularExpressions.Regex.Replace(text ?? "", @"\[[0-9a-fA-F]{6}\]|\[[0-9a-fA-F]{8}\]|\[-\]|\[/?[bisu]\]|\[/?sub\]|\[/?sup\]|\[/?url[^\]]*\]|\[c\]|\[/c\]", "");
    /// <summary>Approximate size: half the font size per character, a font size per line.</summary>
    public static Vector2 CalculatePrintedSize(string text)
    {
        var lines = StripSymbols(text).Split('\n');
        return new Vector2(lines.Max(l => l.Length) * (fontSize * 0.5f + spacingX) * fontScale, (lines.Length * fontSize + (lines.Length - 1) * spacingY) * fontScale);
    }
    /// <summary>
    /// These give fixed results in this stub: an offset of 0, the whole text as the end that fits,
    /// and the text returned unwrapped with success. NGUI measures the text against the region size
    /// and line limit instead.
    /// </summary>
    public static int CalculateOffsetToFit(string text) => 0;
    public static string GetEndOfLineThatFits(string text) => text;
    public static bool WrapText(string text, out string finalText) { finalText = text; return true; }
    public static bool WrapText(string text, out string finalText, bool wrapLineColors) { finalText = text; return true; }
    public static string EncodeColor(Color c) => NGUIMath.DecimalToHex24(0xFFFFFF & (NGUIMath.ColorToInt(c) >> 8));
    public static string EncodeColor(string text, Color c) => "[c][" + EncodeColor(c) + "]" + text + "[-][/c]";
    public static string EncodeColor32(Color c) => NGUIMath.DecimalToHex32(NGUIMath.ColorToInt(c));
    public static Color ParseColor(string text, int offset = 0) => ParseColor24(text, offset);
    public static Color ParseColor24(string text, int offset = 0)
    {
        int r = (NGUIMath.HexToDecimal(text[offset]) << 4) | NGUIMath.HexToDecimal(text[offset + 1]);
        int g = (NGUIMath.HexToDecimal(text[offset + 2]) << 4) | NGUIMath.HexToDecimal(text[offset + 3]);
        int b = (NGUIMath.HexToDecimal(text[offset + 4]) << 4) | NGUIMath.HexToDecimal(text[offset + 5]);
        return new Color(r / 255f, g / 255f, b / 255f);
    }
}

/// <summary>Key/value localisation: dictionaries per language, loaded by the host or by a loadFunction; Get returns the key when missing.</summary>
public static class Localization
{
    public delegate byte[] LoadFunction(string path);
    public delegate void OnLocalizeNotification();
    public static LoadFunction loadFunction;
    public static OnLocalizeNotification onLocalize;
    public static bool localizationHasBeenSet;
    static readonly Dictionary<string, Dictionary<string, string>> s_Languages = new Dictionary<string, Dictionary<string, string>>();
    static string s_Language;
    public static Dictionary<string, string[]> dictionary
    {
        get => s_Languages.SelectMany(l => l.Value.Keys).Distinct().ToDictionary(k => k, k => knownLanguages.Select(l => s_Languages[l].TryGetValue(k, out var v) ? v : null).ToArray());
        // The assigned value is ignored and only the loaded languages are cleared, unlike NGUI,
        // where setting the dictionary replaces the data with the given table.
        set { s_Languages.Clear(); }
    }
    public static string[] knownLanguages => s_Languages.Keys.ToArray();
    public static string language
    {
        get => s_Language ?? (s_Language = PlayerPrefs.GetString("Language", knownLanguages.FirstOrDefault() ?? "English"));
        set { if (s_Language == value) return; s_Language = value; localizationHasBeenSet = true; PlayerPrefs.SetString("Language", value); onLocalize?.Invoke(); UIRoot.Broadcast("OnLocalize"); }
    }
    public static void Set(string languageName, Dictionary<string, string> dict) { s_Languages[languageName] = new Dictionary<string, string>(dict); localizationHasBeenSet = true; }
    public static void Set(string key, string value) { if (!s_Languages.TryGetValue(language, out var d)) s_Languages[language] = d = new Dictionary<string, string>(); d[key] = value; }
    public static bool Exists(string key) => s_Languages.TryGetValue(language, out var d) && d.ContainsKey(key);
    public static string Get(string key) => key != null && s_Languages.TryGetValue(language, out var d) && d.TryGetValue(key, out var v) ? v : key;
    public static string Get(string key, string fallback) => Exists(key) ? Get(key) : fallback;
    public static string Format(string key, params object[] parameters) => string.Format(Get(key), parameters);
    /// <summary>
    /// Reload does nothing here and always reports success, while NGUI loads the language data
    /// again.
    /// </summary>
    public static bool Reload() => true;
    public static void LoadCSV(TextAsset asset, bool merge = false) => LoadCSV(asset.bytes, merge);
    public static bool LoadCSV(byte[] bytes, bool merge = false)
    {
        // Each line is split at every comma and no quoted fields are read, unlike NGUI's CSV
        // reader, which keeps commas that sit inside quotes.
        var lines = System.Text.Encoding.UTF8.GetString(bytes).Replace("\r", "").Split('\n').Where(l => l.Length > 0).ToArray();
        if (lines.Length == 0) return false;
        var header = lines[0].Split(',');
        for (int c = 1; c < header.Length; c++) if (!s_Languages.ContainsKey(header[c])) s_Languages[header[c]] = new Dictionary<string, string>();
        foreach (var line in lines.Skip(1))
        {
            var cols = line.Split(',');
            for (int c = 1; c < header.Length && c < cols.Length; c++) s_Languages[header[c]][cols[0]] = cols[c];
        }
        localizationHasBeenSet = true;
        return true;
    }
}

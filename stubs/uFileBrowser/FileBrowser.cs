// Stand-in for the uFileBrowser plug-in's FileBrowser (stubs/: no plug-in here): the in-app file browser used on mobile.
// It finds its children by name: its "OK", "Cancel" and "UpButton" buttons, a "Files" container that it fills with a
// Button per subfolder / matching file of the current folder, a "BookMarks" container that it fills with a Button per
// bookmark, a "NameInput" InputField, a "FileType" Dropdown and a "Title" Text.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace uFileBrowser
{
    /// <summary>
    /// Lists one folder at a time. OnEnable hooks up the named buttons once and starts in the
    /// current path if it still exists, else DefaultPath, else the working directory; Refresh then
    /// rebuilds the Files container with folders and files in ordinal order, and the BookMarks
    /// container in list order. Folder and bookmark entries call setPath, which refreshes only
    /// while the browser is active, and file entries fill the name field. The chosen file-type
    /// option, minus its leading stars, filters files by case-insensitive suffix, and .* or . shows
    /// every file. Submit prefers a typed name that differs from the selection, combines it with
    /// the current folder, hides the browser and then raises the submit event.
    /// </summary>
    public class FileBrowser : MonoBehaviour
    {
        [Serializable] public class FileBrowserSubmitEvent : UnityEvent<string> { }

        [Serializable]
        public class BookMark
        {
            public enum BookmarkType { Custom }
            public string Name;
            public BookmarkType Type;
            public string Path;
            public BookMark(string name, BookmarkType type, string path) { Name = name; Type = type; Path = path; }
        }

        [Serializable]
        public class BookMarkList
        {
            public List<BookMark> MarkList = new List<BookMark>();
            public void AddBookmark(BookMark mark) { MarkList.Add(mark); }
        }

        public FileBrowserSubmitEvent m_OnSubmit = new FileBrowserSubmitEvent();
        public UnityEvent m_OnCancel = new UnityEvent();
        public BookMarkList m_BookMarkList = new BookMarkList();
        public string DefaultPath;
        [SerializeField] string currentPath;
        [SerializeField] InputField nameInput;
        [SerializeField] Dropdown fileTypeDropdown;
        [NonSerialized] string selected;
        [NonSerialized] bool wired;

        public InputField m_NameInput { get { return nameInput != null ? nameInput : (nameInput = Part<InputField>("NameInput")); } }
        public Dropdown m_FileTypeDropDpwn { get { return fileTypeDropdown != null ? fileTypeDropdown : (fileTypeDropdown = Part<Dropdown>("FileType")); } }
        public string Title { set { Part<Text>("Title").text = value; } }

        public void setFolderSearch(bool search) { }

        public void setPath(string path)
        {
            if (string.IsNullOrEmpty(path)) return;
            currentPath = Path.GetFullPath(path);
            Deselect();
            if (isActiveAndEnabled) Refresh();
        }

        public void goUp()
        {
            var parent = string.IsNullOrEmpty(currentPath) ? null : Directory.GetParent(currentPath);
            if (parent != null) setPath(parent.FullName);
        }

        public void Submit()
        {
            string typed = m_NameInput.text;
            string result = selected;
            if (!string.IsNullOrEmpty(typed) && (selected == null || Path.GetFileName(selected) != typed))
                result = Path.Combine(currentPath ?? "", typed);
            if (string.IsNullOrEmpty(result)) return;
            gameObject.SetActive(false);
            m_OnSubmit.Invoke(result);
        }

        public void Cancel()
        {
            gameObject.SetActive(false);
            m_OnCancel.Invoke();
        }

        void OnEnable()
        {
            Wire();
            if (string.IsNullOrEmpty(currentPath) || !Directory.Exists(currentPath))
                currentPath = Path.GetFullPath(!string.IsNullOrEmpty(DefaultPath) && Directory.Exists(DefaultPath) ? DefaultPath : Directory.GetCurrentDirectory());
            Deselect();
            Refresh();
        }

        void Wire()
        {
            if (wired) return;
            wired = true;
            foreach (var b in GetComponentsInChildren<Button>(true))
            {
                if (InList(b.transform)) continue;
                if (b.name == "OK") b.onClick.AddListener(Submit);
                else if (b.name == "Cancel") b.onClick.AddListener(Cancel);
                else if (b.name == "UpButton") { b.onClick.RemoveAllListeners(); b.onClick.AddListener(goUp); }
            }
            m_FileTypeDropDpwn.onValueChanged.AddListener(i => { if (isActiveAndEnabled) Refresh(); });
        }

        void Deselect()
        {
            if (selected != null && m_NameInput.text == Path.GetFileName(selected)) m_NameInput.text = "";
            selected = null;
        }

        void Select(string file)
        {
            selected = file;
            m_NameInput.text = Path.GetFileName(file);
        }

        public void Refresh()
        {
            Transform files = Clear("Files");
            string[] dirs = new string[0], all = new string[0];
            try
            {
                dirs = Directory.GetDirectories(currentPath);
                all = Directory.GetFiles(currentPath);
            }
            catch (Exception) { }
            Array.Sort(dirs, StringComparer.Ordinal);
            Array.Sort(all, StringComparer.Ordinal);
            foreach (string d in dirs) Entry(files, Path.GetFileName(d), "/", () => setPath(d));
            string pattern = FilePattern();
            foreach (string f in all)
                if (pattern == "" || f.EndsWith(pattern, StringComparison.OrdinalIgnoreCase))
                    Entry(files, Path.GetFileName(f), "", () => Select(f));
            Transform marks = Clear("BookMarks");
            foreach (var m in m_BookMarkList.MarkList)
            {
                string p = m.Path;
                Entry(marks, m.Name, "", () => setPath(p));
            }
        }

        string FilePattern()
        {
            var dd = m_FileTypeDropDpwn;
            if (dd.options.Count == 0) return "";
            string p = dd.options[Math.Clamp(dd.value, 0, dd.options.Count - 1)].text ?? "";
            p = p.Trim().TrimStart('*');
            return p == ".*" || p == "." ? "" : p;
        }

        void Entry(Transform parent, string name, string suffix, UnityAction onClick)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent, false);
            go.AddComponent<Button>().onClick.AddListener(onClick);
            var label = new GameObject("Text");
            label.transform.SetParent(go.transform, false);
            label.AddComponent<Text>().text = name + suffix;
        }

        Transform Clear(string container)
        {
            Transform c = Part<Transform>(container);
            for (int i = c.childCount - 1; i >= 0; i--)
            {
                GameObject old = c.GetChild(i).gameObject;
                old.SetActive(false);
                old.transform.SetParent(null, false);
                Destroy(old);
            }
            return c;
        }

        bool InList(Transform t)
        {
            for (; t != null && t != transform; t = t.parent)
                if (t.parent != null && (t.parent.name == "Files" || t.parent.name == "BookMarks")) return true;
            return false;
        }

        // The T component of the descendant with this name.
        T Part<T>(string name) where T : Component
        {
            foreach (var t in GetComponentsInChildren<Transform>(true))
                if (t != transform && t.name == name && !InList(t)) return t.GetComponent<T>();
            return null;
        }
    }
}

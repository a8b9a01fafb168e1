// Plays the engine's part for one run of the game: builds and loads the scene, runs frames, and turns
// the typed commands into the touches, clicks and collisions the engine would deliver.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace DeepJump.Host
{
    /// <summary>
    /// Keeps no game state of its own; each command finds what it needs in the live scene, so it
    /// sees whatever the earlier frames left there.
    /// </summary>
    public class Session
    {
        /// <summary>
        /// After the press, a drag moves the pointer over this many frames; for example, "drag 60"
        /// moves 10 pixels a frame and ends 60 pixels right of the press.
        /// </summary>
        const int DragFrames = 6;

        readonly TextWriter output;

        public Session(TextWriter output)
        {
            this.output = output;
        }

        /// <summary>Builds the scene and loads it, with PlayerPrefs kept in that file.</summary>
        public void Start(string prefsFile, int? seed)
        {
            // The reset comes first, so the scene is built from scratch; prefs load before the
            // build and load, so Awake code such as Audio_Manager's sees the saved settings, and
            // the seed is set before any random choices made while building.
            Engine.Reset();
            PlayerPrefs.Load(prefsFile);
            if (seed.HasValue) UnityEngine.Random.InitState(seed.Value);
            Scene.Build();
            Engine.Load();
        }

        /// <summary>Runs one command line; false once the session should end.</summary>
        public bool Execute(string line)
        {
            // Everything from the first # on is dropped, so "tap # jump" runs tap, and a line
            // holding only a comment ends up empty and is skipped.
            int hash = line.IndexOf('#');
            if (hash >= 0) line = line.Substring(0, hash);
            string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return true;

            // Each case also checks the word count, so a known command with the wrong number of
            // arguments, such as "wait" with no seconds, falls through to default and is reported
            // as unknown.
            switch (words[0])
            {
                case "wait" when words.Length == 2:
                    // Invariant culture makes "0.5" parse the same in any locale; a malformed
                    // number throws FormatException out of Execute.
                    Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                    break;
                case "tap" when words.Length == 1:
                    Press();
                    Release();
                    break;
                case "drag" when words.Length == 2:
                    Drag(float.Parse(words[1], CultureInfo.InvariantCulture));
                    break;
                case "click" when words.Length == 2:
                    Click(words[1]);
                    break;
                case "touch" when words.Length == 3:
                    Touch(words[1], words[2]);
                    break;
                case "send" when words.Length == 3:
                    Send(words[1], words[2]);
                    break;
                case "state" when words.Length == 1:
                    State();
                    break;
                case "quit" when words.Length == 1:
                    // Returning false only ends the loop; saving the prefs is left to Quit.
                    return false;
                default:
                    output.WriteLine("unknown command: " + line.Trim());
                    break;
            }
            return true;
        }

        /// <summary>Saves PlayerPrefs, as the engine does when the game quits.</summary>
        public void Quit()
        {
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Recomputed on each use, so it follows the current screen size; a 1080x1920 screen gives
        /// (540, 960).
        /// </summary>
        static Vector3 ScreenCentre => new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);

        /// <summary>A press on the play area: the EventSystem hands it to the EventTrigger there.</summary>
        void Press()
        {
            // The button is marked down before the triggers run, so code that reads Input during
            // or after the press sees it held at the centre.
            Input.SetMouse(true, ScreenCentre);
            EventSystem events = EnabledEventSystem();
            // With no enabled EventSystem, no trigger gets the press, but the mouse stays down and
            // a frame still runs.
            if (events != null)
            {
                foreach (EventTrigger trigger in UnityEngine.Object.FindObjectsOfType<EventTrigger>())
                {
                    // Every enabled trigger under a shown canvas, or under no canvas, gets the
                    // press, not just one.
                    if (trigger.enabled && CanvasShown(trigger))
                        trigger.OnPointerDown(new PointerEventData(events) { position = ScreenCentre });
                }
            }
            Engine.Step();
        }

        void Release()
        {
            // The release keeps the last pointer position, so a drag ends where it moved to.
            Input.SetMouse(false, Input.mousePosition);
            Engine.Step();
        }

        void Drag(float pixels)
        {
            Press();
            // Press has just put the pointer at the centre, so the moves are measured from there.
            Vector3 start = Input.mousePosition;
            for (int i = 1; i <= DragFrames; i++)
            {
                // On step i the offset is pixels*i/DragFrames, so the last step covers the full
                // distance and a negative value drags left; a drag runs 8 frames in all.
                Input.SetMouse(true, start + new Vector3(pixels * i / DragFrames, 0f, 0f));
                Engine.Step();
            }
            Release();
        }

        void Click(string name)
        {
            // GameObject.Find only sees active objects; the checks below run in order, so only the
            // first failing reason is printed.
            GameObject go = GameObject.Find(name);
            Button button = go != null ? go.GetComponent<Button>() : null;
            if (button == null) output.WriteLine("click " + name + ": no active button of that name");
            else if (!button.enabled || !button.interactable) output.WriteLine("click " + name + ": the button is disabled");
            else if (EnabledEventSystem() == null) output.WriteLine("click " + name + ": input is off");
            else if (!CanvasShown(button)) output.WriteLine("click " + name + ": its canvas is not shown");
            else button.onClick.Invoke();
            // A frame runs even when the click fails, so time moves on the same way either way.
            Engine.Step();
        }

        void Touch(string partName, string name)
        {
            GameObject part = GameObject.Find(partName);
            Collider own = part != null ? part.GetComponent<Collider>() : null;
            Collider other = null;
            float best = float.MaxValue;
            // The match is the collider nearest the part whose object is named name or
            // name(Clone), never the part's own; on equal distances the first one found is kept,
            // since the test is strict.
            if (own != null)
            {
                foreach (Collider candidate in UnityEngine.Object.FindObjectsOfType<Collider>())
                {
                    string n = candidate.gameObject.name;
                    if (candidate == own || (n != name && n != name + "(Clone)")) continue;
                    float distance = Vector3.Distance(candidate.transform.position, part.transform.position);
                    if (distance < best)
                    {
                        best = distance;
                        other = candidate;
                    }
                }
            }
            // Disabled colliders can still be matched; they end up reported as no contact rather
            // than as missing.
            if (own == null) output.WriteLine("touch: no active " + partName + " with a Collider");
            else if (other == null) output.WriteLine("touch: no active " + name + " with a Collider");
            else if (!own.enabled || !other.enabled) output.WriteLine("touch: no contact, a collider is disabled");
            else
            {
                // The enter is sent in both directions, so the scripts on each object get it.
                Engine.SendTriggerEnter(other, own);
                Engine.SendTriggerEnter(own, other);
            }
            Engine.Step();
        }

        void Send(string objectName, string method)
        {
            GameObject go = GameObject.Find(objectName);
            if (go == null) output.WriteLine("send: no active " + objectName);
            else go.SendMessage(method);
            Engine.Step();
        }

        /// <summary>Prints what the screen shows: the enabled canvases, the texts, the filled images and the scene.</summary>
        void State()
        {
            output.WriteLine(string.Format(CultureInfo.InvariantCulture, "state at {0:F2} s", Time.time));
            // A canvas is listed by its enabled flag alone.
            foreach (Canvas canvas in UnityEngine.Object.FindObjectsOfType<Canvas>())
                if (canvas.enabled) output.WriteLine("  canvas " + canvas.name);
            foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
                output.WriteLine("  text " + text.name + ": \"" + text.text.Replace("\n", "\\n") + "\"" + (Shown(text) ? "" : " (hidden)"));
            foreach (Image image in UnityEngine.Object.FindObjectsOfType<Image>())
                if (image.type == Image.Type.Filled)
                    output.WriteLine(string.Format(CultureInfo.InvariantCulture, "  image {0}: fill {1:F2}", image.name, image.fillAmount));
            SceneState();
        }

        /// <summary>Prints what the scene shows beside the UI, read from its objects: the tower, the balls, the background, the theme, the music, the settings icons and the notifications.</summary>
        void SceneState()
        {
            Transform pivot = (Transform)Scene.Get(Game_Controller.instance, "trPivot");
            output.WriteLine("  tower: turned " + Angle(pivot.localEulerAngles.y));
            foreach (Skin3D ball in (List<Skin3D>)Scene.Get(Player.instance, "skins3D"))
                output.WriteLine("  ball: " + Scene.Get(ball, "ID") + ", spin " + Angle(ball.transform.Find("mesh").localEulerAngles.z));
            Transform parallax = BackGround.instance.transform.Find("content_dynamic");
            output.WriteLine(string.Format(CultureInfo.InvariantCulture, "  background: {0}, shifted {1:F4}", ((Enviro)Scene.Get(BackGround.instance, "enviro")).ID, parallax.localPosition.x));

            Color_Controller colors = Color_Controller.instance;
            // The theme index comes from prefs; Unity's GetInt gives 0 when the key is absent, so
            // the first theme is read then.
            ColorData theme = ((ColorData[])Scene.Get(colors, "colors"))[PlayerPrefs.GetInt("Colors.currentIndex")];
            output.WriteLine("  theme: " + theme.name + ", camera " + Hex(Camera.main.backgroundColor) + ", fog " + Hex(RenderSettings.fogColor)
                + ", progress " + Hex(((Image)Scene.Get(colors, "imgProgress")).color) + ", texts " + Hex(((Text[])Scene.Get(colors, "textsUI"))[0].color));

            Music_Controller music = Music_Controller.instance;
            AudioSource current = (AudioSource)Scene.Get(music, "current_source");
            // The current source wins if it is playing, then a, then b; if none is playing, the
            // music shows as none.
            AudioSource playing = current != null && current.isPlaying ? current : music.a_source.isPlaying ? music.a_source : music.b_source.isPlaying ? music.b_source : null;
            output.WriteLine("  music: " + (playing != null ? playing.clip.name : "none") + " playing, low-pass " + (music.filter_a.enabled ? "on" : "off"));

            UI_Controller ui = UI_Controller.instance;
            output.WriteLine("  settings: sound " + Icon(ui, "imgAudio", "spAudioEnabled") + ", music " + Icon(ui, "imgMusic", "spMusicEnabled") + ", vibration " + Icon(ui, "imgVibro", "spVibroEnabled"));
            output.WriteLine("  notify: skins " + Shown(ui, "goNotifySkins") + ", environments " + Shown(ui, "goNotifyEnviros"));
        }

        /// <summary>
        /// DeltaAngle maps the angle into -180..180, so 350 prints -10.00 and 360 prints the same
        /// as 0.
        /// </summary>
        static string Angle(float degrees) => Mathf.DeltaAngle(0f, degrees).ToString("F2", CultureInfo.InvariantCulture);

        /// <summary>
        /// Only red, green and blue are printed; alpha is left out.
        /// </summary>
        static string Hex(Color c) => string.Format("#{0:X2}{1:X2}{2:X2}", Byte(c.r), Byte(c.g), Byte(c.b));

        /// <summary>
        /// The value is clamped to 0..1 before scaling; Math.Round rounds halves to even, so 0.5
        /// gives 127.5, which becomes 128.
        /// </summary>
        static int Byte(float value) => (int)Math.Round(Mathf.Clamp01(value) * 255f);

        /// <summary>
        /// The icon reads on only when the image's sprite is the very sprite stored for the enabled
        /// state.
        /// </summary>
        static string Icon(UI_Controller ui, string image, string enabledSprite) => ((Image)Scene.Get(ui, image)).sprite == (Sprite)Scene.Get(ui, enabledSprite) ? "on" : "off";

        /// <summary>
        /// activeSelf reads the object's own flag, so it can say shown while an inactive parent
        /// hides it.
        /// </summary>
        static string Shown(UI_Controller ui, string notify) => ((GameObject)Scene.Get(ui, notify)).activeSelf ? "shown" : "hidden";

        static EventSystem EnabledEventSystem()
        {
            // Returns the first enabled one in the order FindObjectsOfType returns them, or null.
            foreach (EventSystem events in UnityEngine.Object.FindObjectsOfType<EventSystem>())
                if (events.enabled) return events;
            return null;
        }

        static bool CanvasShown(Component component)
        {
            // GetComponentInParent also checks the component's own object; only the nearest canvas
            // counts, and a component with no canvas is treated as shown.
            Canvas canvas = component.GetComponentInParent<Canvas>();
            return canvas == null || canvas.enabled;
        }

        /// <summary>A text is seen when it is enabled, its canvas is on and neither it nor a group above it is faded out.</summary>
        public static bool Shown(Graphic graphic)
        {
            // An alpha under 0.01 counts as invisible, the same threshold used for the canvas
            // groups below.
            if (!graphic.enabled || !graphic.gameObject.activeInHierarchy || !CanvasShown(graphic) || graphic.color.a < 0.01f) return false;
            // The walk goes up to the root, so a faded group at any level above hides the graphic.
            for (Transform t = graphic.transform; t != null; t = t.parent)
            {
                CanvasGroup group = t.GetComponent<CanvasGroup>();
                if (group != null && group.alpha < 0.01f) return false;
            }
            return true;
        }
    }
}

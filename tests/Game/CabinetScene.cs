/*
 * Builds the title scene's cabinet objects in code, for tests that then run engine frames. Obj,
 * Add and Objects make named GameObjects under an optional parent. Apm fills every inspector
 * reference that APMController and its child components use, and keeps the root inactive until all
 * of them are set. ResetPlatform brings the platform state, which is shared across tests, back to
 * no credit and no open play. StepWait makes each frame wait for the controller's worker-thread
 * step.
 */
using System.Reflection;
using System.Threading;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Tests.Game
{
    /// <summary>The cabinet's objects as its scenes hold them, shared by the cabinet and identity tests.</summary>
    static class CabinetScene
    {
        /// <summary>
        /// A null parent makes a root object. With active false, the components added later are not
        /// awakened until SetActive(true).
        /// </summary>
        public static GameObject Obj(string name, GameObject parent = null, bool active = true)
        {
            var g = new GameObject(name);
            if (parent != null) g.transform.SetParent(parent.transform);
            g.SetActive(active);
            return g;
        }
        /// <summary>
        /// Each component gets an object of its own.
        /// </summary>
        public static T Add<T>(string name, GameObject parent = null) where T : Component => Obj(name, parent).AddComponent<T>();
        /// <summary>
        /// Objects are named with their index appended; for example, listCursor with count 3 gives
        /// listCursor0 to listCursor2.
        /// </summary>
        public static GameObject[] Objects(string name, int count, GameObject parent)
        {
            var a = new GameObject[count];
            for (int i = 0; i < count; i++) a[i] = Obj(name + i, parent);
            return a;
        }
        /// <summary>
        /// A one-second mono clip of 44100 samples at 44100 Hz gives the source something to play,
        /// so tests can check isPlaying.
        /// </summary>
        static AudioSource Se(string name, GameObject parent)
        {
            var s = Add<AudioSource>(name, parent);
            s.clip = AudioClip.Create(name, 44100, 1, 44100, false);
            return s;
        }

        /// <summary>The platform stand-in as earlier tests left it, brought to no credit and no open play.</summary>
        public static void ResetPlatform()
        {
            ApmDll.ApmDllCore.Execute();
            while (ApmDll.Credit.GetCredit() > 0 && !ApmDll.Credit.IsFreePlay()) ApmDll.Credit.PayGameCost(1);
            // EndPlay returns its error id by ref. The id is not read here; only leaving no play
            // open matters.
            var end = ApmDll.Sequence.SequencePlayErrorId.None;
            if (ApmDll.Sequence.IsPlaying()) ApmDll.Sequence.EndPlay(new ApmDll.Sequence.SequenceAccountingEnd(), ref end);
        }

        /// <summary>
        /// The cloud controller and the APMController with its inspector objects (notices, coin window, load
        /// error, name entry, server check) under parent; activated at once when parent is null.
        /// </summary>
        public static APMController Apm(GameObject parent = null)
        {
            // The cloud controller sits beside the APMController root, not under it.
            var abaas = Add<ABaasController>("ABaaS", parent);
            // The root is created inactive, so APMController and its siblings wake only at
            // SetActive(true) below, after every field is filled.
            var root = Obj("APMController", parent, false);
            var c = root.AddComponent<APMController>();
            // StepWait looks up the controller on this same object.
            root.AddComponent<StepWait>();
            c._abbas = abaas;
            c._jsonGate = root.AddComponent<LilinorJsonGate>();
            c._ADV_CANVAS = Obj("adv", root);
            c._ADV_TEXT = Add<TextMeshProUGUI>("advText", root);
            c._CREDIT_BASE = Obj("creditBase", root);
            c._CREDIT_NUM = Add<TextMeshProUGUI>("creditNum", c._CREDIT_BASE);
            c._FREE_PLAY = Obj("freePlay", root);
            c._NetIcon = Add<Image>("netIcon", root);
            // Three icons are needed because tests compare the network icon's sprite by reference
            // with _Icons[0] and _Icons[1].
            c._Icons = new[] { Sprite.Create(null, default, default), Sprite.Create(null, default, default), Sprite.Create(null, default, default) };
            c._ServerTimer = Add<TextMeshProUGUI>("serverTimer", root);
            // The tests tell the two sounds apart: coinSE plays for a coin that is short of a
            // credit, and creditSE plays when a credit is made.
            c._InsertCoinSE = Se("coinSE", root);
            c._InsertCoinSE2 = Se("creditSE", root);
            var t = c._Telop = Obj("telop", root).AddComponent<APMSystemMessage>();
            t._Base = Obj("base", t.gameObject);
            t._Telop = Obj("scroll", t._Base);
            t._Text = t._Telop.AddComponent<TextMeshProUGUI>();
            t._ParmitMessage = new[] { true, false, false, false, true };
            t._PermanentBase = Obj("permanent", t.gameObject);
            t._PermanentMess = t._PermanentBase.AddComponent<APMSystemMessageFULL>();
            t._PermanentText = Add<TextMeshProUGUI>("permanentText", t._PermanentBase);
            // The coin window starts inactive. Tests reach it through _InsertCoinUI.
            var ui = Obj("insertCoin", root, false).AddComponent<APMInsertCoinUI>();
            ui._text = Add<TextMeshProUGUI>("text", ui.gameObject);
            ui._OK = Obj("ok", ui.gameObject);
            ui._RETURN = Obj("return", ui.gameObject);
            ui._PlayOK = Obj("playOk", ui.gameObject);
            ui._Timer = Add<TextMeshProUGUI>("timer", ui.gameObject);
            c._InsertCoinUI = ui.gameObject;
            var error = c._ABaaSLoadErrorUI = Add<APM_ABaaS_Load_Error_UI>("loadError", root);
            error._Timer = Add<TextMeshProUGUI>("timer", error.gameObject);
            var n = c._NameEntryUI = Add<APM_NameEntry>("nameEntry", root);
            n.gameObject.AddComponent<APM_WordChecker>();
            n._MainObject = Obj("main", n.gameObject);
            n._NameBase = Obj("names", n._MainObject);
            // Sixteen text children are added under _NameBase, and no field points at them.
            for (int i = 0; i < 16; i++) Add<TextMeshProUGUI>("name" + i, n._NameBase);
            n._MainCursor = Obj("cursor", n._MainObject);
            n._SeparateObject = Obj("separate", n._MainObject);
            n._SubObject = Obj("sub", n._MainObject);
            n._SubObjectTitle = Add<TextMeshProUGUI>("subTitle", n._SubObject);
            n._SubObjectTitle2 = Add<TextMeshProUGUI>("subTitle2", n._SubObject);
            n._NameSpace2 = Add<TextMeshProUGUI>("name", n._SubObject);
            n._SubInputUI2 = Obj("subInput", n._SubObject);
            n._SubTitleUI_00 = Obj("subTitle00", n._SubObject);
            n._SubTitleUI_01 = Obj("subTitle01", n._SubObject);
            n._ListCursor = Objects("listCursor", 3, n._MainObject);
            n._List = new TextMeshProUGUI[3];
            for (int i = 0; i < 3; i++) n._List[i] = Add<TextMeshProUGUI>("list" + i, n._MainObject);
            n._TimerUI = Add<TextMeshProUGUI>("timer", n._MainObject);
            // No controller field holds the server-check text, so tests find it by its child name.
            Add<TextMeshProUGUI>("serverCheck", root).gameObject.AddComponent<ABaasGsServerCheck>();
            // Activating the root wakes the controller with all references in place. Children
            // created inactive, like the coin window, stay asleep.
            root.SetActive(true);
            return c;
        }

        /// <summary>
        /// Right after APMController on its object: waits for the platform step it started on its worker
        /// thread, which on the cabinet ends before the frame's later Updates read the platform.
        /// </summary>
        class StepWait : MonoBehaviour
        {
            /// <summary>
            /// The private _ExecuteFinish flag is read by reflection; the field is looked up once
            /// for the class.
            /// </summary>
            static readonly FieldInfo finished = typeof(APMController).GetField("_ExecuteFinish", BindingFlags.NonPublic | BindingFlags.Instance);
            APMController apm;

            void Update()
            {
                // ??= fetches the controller on the first Update only.
                apm ??= GetComponent<APMController>();
                // Blocks the main thread until the flag reads true. After 60 seconds it throws, so
                // a stuck step fails the test instead of hanging it.
                if (!SpinWait.SpinUntil(() => (bool)finished.GetValue(apm), 60000)) throw new System.TimeoutException("APM step");
            }
        }
    }
}

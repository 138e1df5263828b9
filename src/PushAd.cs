/*
 * Downloads a remote JSON config and zipped per-game assets over HTTP on background threads,
 * unpacks them under Application.persistentDataPath, picks which config entries to promote, and
 * builds a full-screen Unity UI overlay and a small window widget from Spine skeletons, images and
 * optional video. Init builds the hidden overlay canvas and starts ThreadDownloadAsync, which
 * compares the fetched config with the cached copy, downloads changed entries, saves the config
 * and then runs ThreadReadFile. ThreadReadFile chains LoadConfig, GenRandShow and LoadGameFiles,
 * which fill listShowIndex and the text, byte and image collections and finally set isCanShow.
 * Show, GetWindowGame and small-tile clicks turn that cached data into GameObjects through
 * CreatePushAdGameObject and RefreshWindowGame, keyed by currentShowGameIndex, and HideAndRefresh
 * reruns selection and loading on a new thread. Clicks are reported through the public delegates
 * with the entry's package name and iosAppID.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using Json;
using UnityEngine.Events;

/// <summary>
/// Singleton holding every piece of state as instance fields; the loader threads write the
/// collections and flags that the main-thread UI methods later read, with isCanShow as the only
/// gate between them.
/// </summary>
public class PushAd {
    /// <summary>
    /// Only LogLevel_Debug turns on the Debug.Log output of exception text and download progress;
    /// the Debug.LogError calls throughout are emitted at either level.
    /// </summary>
    public enum LogLevel {
        LogLevel_Close = 0,
        LogLevel_Debug = 1,
    };

    /// <summary>
    /// One record per zip request; RespCallback fills it on a thread-pool thread and the polling
    /// loop in ThreadDownloadAsync reads it. isFinish becomes true on success and on failure, and
    /// stream stays null when the request failed.
    /// </summary>
    private class RequestState {
        public System.Net.HttpWebRequest request;
        public System.IO.Stream stream;
        public string fileName;
        public bool isFinish = false;
    };

    /// <summary>
    /// The first argument receives the entry's packageNameIOS value on iOS and its packageName
    /// value elsewhere; the second receives the entry's iosAppID value on both platforms.
    /// </summary>
    public delegate void OnPushAdClick(string name, string iosAppID);
    /// <summary>
    /// GenRandShow treats any non-zero return as "already installed" and leaves that entry out of
    /// the selection; a null callback or an entry without the platform's package key means the
    /// entry is never skipped.
    /// </summary>
    public delegate int IsInstallApp(string packagename);

    /// <summary>
    /// Fired by the window widget and the video widget when tapped.
    /// </summary>
    public OnPushAdClick windowGameClick = null;
    /// <summary>
    /// Fired by the full-screen skeleton, the Play button and ForceClickGame.
    /// </summary>
    public OnPushAdClick gameClick = null;
    public OnPushAdClick gameClose = null;
    public OnPushAdClick gamePrivacy = null;
    /// <summary>
    /// Optional; when null, installed-app filtering is skipped entirely in GenRandShow.
    /// </summary>
    public IsInstallApp gameIsInstallApp = null;

    /// <summary>
    /// Creates the single instance on first call without any locking; RespCallback also reaches the
    /// object through here to read logLevel from a thread-pool thread.
    /// </summary>
    public static PushAd GetInstance() {
        if (null != instance) {
            return instance;
        }
        instance = new PushAd();
        return instance;
    }

    private static PushAd instance = null;

    public LogLevel logLevel = LogLevel.LogLevel_Close;

    /// <summary>
    /// Private so the only way to get an instance is GetInstance.
    /// </summary>
    private PushAd() {
    }

    //public
    public void Init(bool isIOS) {
        // Init must run once on the main thread before Show, Hide, HideAndRefresh or
        // GetWindowGame; those methods check pushadObj and refuse until it exists.
        try {
            isPlatformIOS = isIOS;
            // Ratio of the screen's aspect to the 1080x1920 reference aspect; Screen.height /
            // resolution.y is float division because resolution is a Vector2. Example: a 1080x2340
            // screen gives 1080 / (1080 * 2340 / 1920) = 1920 / 2340 ≈ 0.82, while any 9:16 screen
            // gives exactly 1.
            fScaleWidth = Screen.width / (resolution.x * (Screen.height / resolution.y));

            // The canvas root stays inactive until Show activates it, so building children under
            // it never flashes on screen.
            pushadObj = new GameObject();
            pushadObj.transform.localPosition = Vector3.zero;
            pushadObj.name = "PushAdCanvas";
            pushadObj.SetActive(false);

            Canvas canvas = pushadObj.AddComponent<Canvas>();
            canvas.renderMode = RenderMode.ScreenSpaceOverlay;
            // A sorting order of 9999 puts this overlay above canvases using a lower order.
            canvas.sortingOrder = 9999;

            CanvasScaler scale = pushadObj.AddComponent<CanvasScaler>();
            // With ScaleWithScreenSize and matchWidthOrHeight = 1 the canvas is always 1920 units
            // tall, and its width becomes Screen.width * 1920 / Screen.height, which equals 1080 *
            // fScaleWidth.
            scale.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
            scale.referenceResolution = resolution;
            scale.screenMatchMode = CanvasScaler.ScreenMatchMode.MatchWidthOrHeight;
            scale.matchWidthOrHeight = 1;

            // Needed so the Button components added under this canvas receive clicks.
            pushadObj.AddComponent<GraphicRaycaster>();

            // scrollWidth is the visible canvas width minus widthOffset on both sides, capped at
            // the 1080-unit reference width on wider screens. Example: fScaleWidth 0.82 gives 1080
            // * 0.82 - 40 ≈ 845.6; this uses widthOffset's default of 20 and is not recomputed
            // when GenRandShow or OnClickGameSmall later change widthOffset.
            if (fScaleWidth >= 1) {
                scrollWidth = resolution.x - widthOffset * 2;
            }
            else {
                scrollWidth = resolution.x * fScaleWidth - widthOffset * 2;
            }

            // Stored before the worker thread starts because every worker method builds its file
            // paths from rootPath.
            rootPath = Application.persistentDataPath;

            // Init returns at once; isCanShow stays false until the download and load threads
            // finish, so callers should poll IsCanShow before Show.
            System.Threading.Thread thread = new System.Threading.Thread(ThreadDownloadAsync);
            thread.Start();
        }
        catch (Exception ex) {
            // Exceptions during setup are swallowed; pushadObj may then exist in a partly built
            // state, and nothing is logged unless logLevel is Debug.
            if (LogLevel.LogLevel_Debug == logLevel) {
                Debug.Log(ex.ToString());
            }
        }
    }

    //private
    List<int> listShowIndex = new List<int>();
    /// <summary>
    /// Keyed by each shown entry's "name" value; holds that entry's main skeleton JSON text. The
    /// order keys were added in LoadGameFiles is the order CreatePushAdGameObject walks to find the
    /// entry at currentShowGameIndex.
    /// </summary>
    Dictionary<string, string> dicJson = new Dictionary<string, string>();
    /// <summary>
    /// Atlas text for the same keys as dicJson.
    /// </summary>
    Dictionary<string, string> dicAtlas = new Dictionary<string, string>();
    /// <summary>
    /// PNG bytes of the atlas page for the same keys as dicJson; decoded into a fresh Texture2D
    /// every time a skeleton is built.
    /// </summary>
    Dictionary<string, byte[]> dicTexture = new Dictionary<string, byte[]>();
    /// <summary>
    /// Keyed by each shown entry's "nameSmall" value; feeds the small tiles in the scroll strip and
    /// the window widget.
    /// </summary>
    Dictionary<string, string> dicJsonSmall = new Dictionary<string, string>();
    Dictionary<string, string> dicAtlasSmall = new Dictionary<string, string>();
    Dictionary<string, byte[]> dicTextureSmall = new Dictionary<string, byte[]>();

    /// <summary>
    /// Keyed by each shown entry's "playAnim" value; loaded only when the main skeleton's animation
    /// completes.
    /// </summary>
    Dictionary<string, string> dicJsonPlay = new Dictionary<string, string>();
    Dictionary<string, string> dicAtlasPlay = new Dictionary<string, string>();
    Dictionary<string, byte[]> dicTexturePlay = new Dictionary<string, byte[]>();

    /// <summary>
    /// These six lists hold one image per shown entry, in listShowIndex order, so element
    /// currentShowGameIndex belongs to the currently featured entry.
    /// </summary>
    List<byte[]> listBgImg = new List<byte[]>();
    List<byte[]> listPlayImg = new List<byte[]>();
    List<byte[]> listCloseImg = new List<byte[]>();
    List<byte[]> listPrivacyImg = new List<byte[]>();
    List<byte[]> listScrollBgImg = new List<byte[]>();
    List<byte[]> listSmallBgImg = new List<byte[]>();

    bool isPlatformIOS = false;

    /// <summary>
    /// Base URL; "config.json" and "&lt;name&gt;.zip" are appended directly, so it must end with a
    /// slash. It is public so a caller can change it before Init starts the download thread.
    /// </summary>
    public string strHttpUrl = "http://203.0.113.10:11111/";
    /// <summary>
    /// Every skeleton built here plays the animation with this name, so each skeleton export must
    /// contain it.
    /// </summary>
    readonly string animationName = "animation";
    /// <summary>
    /// Side length of each small tile, the window widget and the video texture, taken from the
    /// selected entry's smallWH; 0 when the entry has none.
    /// </summary>
    float smallWH = 0;
    /// <summary>
    /// Vertical padding above and below the tile strip; the strip height is smallWH + 2 *
    /// heightOffset.
    /// </summary>
    readonly float heightOffset = 10;
    /// <summary>
    /// Gap before each tile in the strip; overwritten from the entry's widthOffset by GenRandShow
    /// and OnClickGameSmall.
    /// </summary>
    float widthOffset = 20;
    /// <summary>
    /// Distance between the bottom of the canvas and the bottom edge of the tile strip.
    /// </summary>
    float bottomOffset = 10;
    float scrollWidth = 0;
    /// <summary>
    /// Inset of the Close button from the top and right edges of the canvas.
    /// </summary>
    readonly float closeOffset = 10;
    /// <summary>
    /// Inset of the Privacy button from the top and left edges of the canvas.
    /// </summary>
    readonly float privacyOffset = 10;
    /// <summary>
    /// Extra distance added to the slide-in start offset of each tile, so even the leftmost tile
    /// starts fully left of its place.
    /// </summary>
    readonly float animBaseOffset = 50;
    /// <summary>
    /// Duration in seconds of each tile's slide-in.
    /// </summary>
    readonly float animMoveTime = 1;
    /// <summary>
    /// Per-tile stagger in seconds between slide-in starts.
    /// </summary>
    readonly float animDelayTime = 0.1f;
    readonly Vector2 resolution = new Vector2(1080, 1920);
    /// <summary>
    /// Wider than the reference resolution so the centred background still covers a canvas up to
    /// 1440 units wide, for example a 1536x2048 screen whose height-matched canvas is exactly 1440
    /// wide.
    /// </summary>
    readonly Vector2 backgroundSize = new Vector2(1440, 1920);
    float fScaleWidth = 1;
    /// <summary>
    /// Set true only at the end of LoadGameFiles and cleared at the start of GenRandShow,
    /// LoadGameFiles and HideAndRefresh.
    /// </summary>
    bool isCanShow = false;
    /// <summary>
    /// Makes the next Show rebuild the overlay even though spineObj already exists.
    /// </summary>
    bool isRefresh = false;
    /// <summary>
    /// Makes the next GetWindowGame rebuild the window widget instead of returning the cached one.
    /// </summary>
    bool isRefreshWindow = false;

    /// <summary>
    /// Files under rootPath persisting rotation counters between launches; each holds a decimal
    /// integer written by GenRandShow.
    /// </summary>
    readonly string strLoopShowIndexFile = "/loopshow.txt";
    readonly string strAwaysShowIndexFile = "/awaysshow.txt";
    /// <summary>
    /// Position in listShowIndex, in the per-entry image lists and in the dictionaries' key order,
    /// not an index into listGame.
    /// </summary>
    int currentShowGameIndex = 0;

    /// <summary>
    /// openSmall gates GetWindowGame and openFullScreen gates Show; both come from
    /// platform-specific keys in LoadConfig.
    /// </summary>
    bool openSmall = false;
    bool openFullScreen = false;
    /// <summary>
    /// Read from the config, then overwritten by GenRandShow with the number of entries actually
    /// selected in two of its three branches.
    /// </summary>
    int showNumber = 0;
    string rootPath = "";
    /// <summary>
    /// The items of the config's "data" array, in config order; listShowIndex values index into
    /// this list.
    /// </summary>
    List<Json.JsonProperty> listGame = null;

    /// <summary>
    /// All these objects are created once on first use and then reconfigured in place on later
    /// builds.
    /// </summary>
    GameObject pushadObj = null;
    GameObject spineObj = null;
    GameObject scrollObj = null;
    GameObject backgroundObj = null;
    GameObject closeObj = null;
    GameObject privacyObj = null;
    GameObject playObj = null;
    GameObject windowObj = null;
    GameObject playAnimObj = null;
    GameObject videoObj = null;

    //private
    void ThreadDownloadAsync() {
        // Fetches config.json synchronously with 10-second timeouts, queues zip downloads for
        // entries whose name is new or whose version changed, then polls until every download is
        // unpacked or 30 seconds pass. Only after all zips are saved is the new config written and
        // ThreadReadFile started, so the cached config always describes what was unpacked.
        string httpUrl = strHttpUrl + "config.json";
        System.Net.HttpWebRequest request = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(httpUrl);
        request.Timeout = 10000;
        request.ReadWriteTimeout = 10000;
        try {
            using System.Net.HttpWebResponse response = (System.Net.HttpWebResponse)request.GetResponse();
            if (System.Net.HttpStatusCode.OK == response.StatusCode) {
                using System.IO.StreamReader reader = new System.IO.StreamReader(response.GetResponseStream());
                string strHttpFileContent = reader.ReadToEnd();

                //download
                List<RequestState> listRequestState = new List<RequestState>();

                // Without a cached config every remote entry is downloaded; with one, the cached
                // text is compared first.
                if (System.IO.File.Exists(rootPath + "/config.json")) {
                    string strFileContent = System.IO.File.ReadAllText(rootPath + "/config.json");
                    // Identical text queues nothing, so the polling loop sees an empty list on its
                    // first pass, rewrites the same config and starts ThreadReadFile.
                    if (strFileContent.Equals(strHttpFileContent)) {
                        //not need download
                    } else {
                        Json.JsonObject httpJsonObj = new Json.JsonObject(strHttpFileContent);
                        Json.JsonProperty httpDataProp = httpJsonObj["data"];
                        Json.JsonObject jsonObjLocal = new Json.JsonObject(strFileContent);
                        Json.JsonProperty localDataProp = jsonObjLocal["data"];
                        // A config without "data" on either side ends this thread with nothing
                        // loaded for the session; returning here skips the catch block, so the
                        // cached config is not read as a fallback.
                        if (null == httpDataProp || null == localDataProp) {
                            Debug.LogError("parse config file error!");
                            return;
                        }
                        List<Json.JsonProperty> listHttp = httpDataProp.Items;
                        List<Json.JsonProperty> listLocal = localDataProp.Items;
                        int httpCount = listHttp.Count;
                        // Each remote entry is looked up in the cached list by name. Example:
                        // remote [A version 2, B version 1] against cached [A version 1] queues A
                        // for its version change and B because it is not cached; cached entries
                        // missing from the remote list are left on disk untouched.
                        for (int i = 0; i < httpCount; i++) {
                            bool bFindNotHave = true;
                            for (int j = 0; j < listLocal.Count; j++) {
                                Json.JsonProperty localNameProp = localDataProp[j]["name"];
                                Json.JsonProperty httpNameProp = listHttp[i]["name"];

                                // A missing name on any compared entry abandons the whole update,
                                // including downloads already queued for earlier entries.
                                if (null == httpNameProp || null == localNameProp) {
                                    Debug.LogError("data error!");
                                    return;
                                }
                                string strHttpName = httpNameProp.Value;
                                string strLocalName = localNameProp.Value;

                                //not find
                                if (!strHttpName.Equals(strLocalName)) {
                                    continue;
                                }
                                //find it
                                Json.JsonProperty localVersionProp = localDataProp[j]["version"];
                                Json.JsonProperty httpVersionProp = listHttp[i]["version"];
                                if (null == httpVersionProp || null == localVersionProp) {
                                    Debug.LogError("data error!");
                                    return;
                                }
                                // Versions are cast to int before comparing, so fractional parts
                                // are dropped; 2.7 and 2 count as the same version.
                                int nHttpVersion = (int)httpVersionProp.Number;
                                int nLocalVersion = (int)localVersionProp.Number;
                                //version not right
                                if (nHttpVersion != nLocalVersion) {
                                    //download
                                    DownloadFileAsync(listRequestState, strHttpName);
                                }
                                // A name match ends the search whether or not a download was
                                // queued, so the entry is not also treated as new.
                                bFindNotHave = false;
                                break;
                            }
                            //not find
                            if (bFindNotHave) {
                                Json.JsonProperty httpNameProp = listHttp[i]["name"];
                                if (null == httpNameProp) {
                                    Debug.LogError("data error!");
                                    return;
                                }
                                string strHttpName = httpNameProp.Value;
                                //download
                                DownloadFileAsync(listRequestState, strHttpName);
                            }
                        }
                    }
                } else {
                    //parse json
                    Json.JsonObject jsonObjHttp = new Json.JsonObject(strHttpFileContent);
                    Json.JsonProperty httpDataProp = jsonObjHttp["data"];
                    if (null == httpDataProp) {
                        Debug.LogError("parse config file error!");
                        return;
                    }
                    List<Json.JsonProperty> listHttp = httpDataProp.Items;
                    int httpCount = listHttp.Count;
                    for (int i = 0; i < httpCount; i++) {
                        Json.JsonProperty httpNameProp = listHttp[i]["name"];
                        if (null == httpNameProp) {
                            Debug.LogError("data error!");
                            return;
                        }
                        string strHttpName = httpNameProp.Value;
                        //download
                        DownloadFileAsync(listRequestState, strHttpName);
                    }
                }

                //wait download finish
                System.Diagnostics.Stopwatch watch = new System.Diagnostics.Stopwatch();
                // Limits the whole wait for all downloads to the 30 seconds checked below.
                watch.Start();
                while (true) {
                    // The index advances only past unfinished requests; removing a finished one
                    // shifts the next into the same slot.
                    for (int i = 0; i < listRequestState.Count;) {
                        if (listRequestState[i].isFinish) {
                            // Unpacking runs here on the polling thread, one archive at a time; a
                            // failed request reaches SaveZip with a null stream.
                            bool bRes = this.SaveZip(listRequestState[i].fileName, listRequestState[i].stream, "");
                            listRequestState.RemoveAt(i);
                            // The first archive that fails to unpack aborts the remaining requests
                            // and ends the thread without writing the config, so the next launch
                            // compares against the old config and requests the changed entries
                            // again; nothing is loaded this session.
                            if (!bRes) {
                                Debug.LogError("save zip failed!");
                                for (int j = 0; j < listRequestState.Count; j++) {
                                    listRequestState[j].request.Abort();
                                }
                                listRequestState.Clear();
                                return;
                            }
                        } else {
                            i++;
                        }
                    }

                    // An empty list means every queued archive was unpacked.
                    if (listRequestState.Count <= 0) {
                        //config file write
                        System.IO.File.WriteAllText(rootPath + "/config.json", strHttpFileContent);
                        System.Threading.Thread threadReadConfig = new System.Threading.Thread(this.ThreadReadFile);
                        threadReadConfig.Start();
                        break;
                    }

                    // On timeout the outstanding requests are aborted and the loop exits without
                    // writing the config or starting ThreadReadFile, so isCanShow stays false for
                    // this session.
                    if (watch.ElapsedMilliseconds > 30000) {
                        //timeout
                        Debug.LogError("time out");
                        for (int i = 0; i < listRequestState.Count; i++) {
                            listRequestState[i].request.Abort();
                        }
                        listRequestState.Clear();
                        break;
                    }
                    // Polls every 100 ms.
                    System.Threading.Thread.Sleep(100);
                }

                watch.Stop();
            } else {
                Debug.LogError("download failed!");
                return;
            }
        }
        catch (Exception ex) {
            // Network errors, HTTP error statuses surfaced as exceptions and JSON parse errors
            // land here; when a cached config exists it is loaded by calling ThreadReadFile
            // directly on this thread.
            Debug.LogError("download failed!");
            if (LogLevel.LogLevel_Debug == logLevel) {
                Debug.Log(ex.ToString());
            }
            if (System.IO.File.Exists(rootPath + "/config.json")) {
                ThreadReadFile();
            }
        }
    }

    /// <summary>
    /// Builds "&lt;base&gt;&lt;name&gt;.zip" and starts an asynchronous request whose completion is
    /// handled by RespCallback; no timeout is set on the request, and the 30-second limit in the
    /// polling loop is what bounds it.
    /// </summary>
    void DownloadFileAsync(List<RequestState> listRequestState, string strName) {
        try {
            if (logLevel == LogLevel.LogLevel_Debug) {
                Debug.Log("start download " + strName);
            }
            string httpUrl = strHttpUrl + strName + ".zip";

            System.Net.HttpWebRequest request = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(httpUrl);
            RequestState myState = new RequestState() {
                request = request,
                fileName = strName,
            };

            // The state is registered before BeginGetResponse so the polling loop knows about it
            // even if the callback completes at once.
            listRequestState.Add(myState);
            request.BeginGetResponse(new AsyncCallback(RespCallback), myState);
        }
        catch (Exception ex) {
            if (LogLevel.LogLevel_Debug == logLevel) {
                Debug.Log(ex.ToString());
            }
        }
    }

    /// <summary>
    /// Runs on a thread-pool thread and only obtains the response stream; the body is read later by
    /// SaveZip on the polling thread.
    /// </summary>
    static void RespCallback(IAsyncResult asynchronousResult) {
        try {
            RequestState myRequestState = (RequestState)asynchronousResult.AsyncState;
            System.Net.HttpWebRequest myHttpWebRequest = myRequestState.request;

            System.Net.HttpWebResponse response = (System.Net.HttpWebResponse)myHttpWebRequest.EndGetResponse(asynchronousResult);
            // The stream is assigned before isFinish is set, so the poller never sees a successful
            // request as finished without its stream.
            myRequestState.stream = response.GetResponseStream();

            myRequestState.isFinish = true;
            if (GetInstance().logLevel == LogLevel.LogLevel_Debug) {
                Debug.Log("end download " + asynchronousResult.IsCompleted.ToString() + "--" + myRequestState.fileName + "len:" + response.ContentLength);
            }
        }
        catch (Exception ex) {
            ((RequestState)asynchronousResult.AsyncState).isFinish = true;
            if (LogLevel.LogLevel_Debug == GetInstance().logLevel) {
                Debug.Log(ex.ToString());
            }
        }
    }

    /// <summary>
    /// Marked Obsolete with error set to true, so any call to this method fails to compile.
    /// </summary>
    [Obsolete("ThreadDownload has been deprecated. Use ThreadDownloadAsync instead)", true)]
    void ThreadDownload() {

        // Downloads each entry's .atlas, .json and .png files one by one into rootPath, comparing
        // remote and cached entries by list position rather than by name, and also handles the
        // "versionSmall" and "nameSmall" files.
        string httpUrl = strHttpUrl + "config.json";
        System.Net.HttpWebRequest request = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(httpUrl);
        request.Timeout = 10000;
        request.ReadWriteTimeout = 10000;
        try {
            System.Net.HttpWebResponse response = (System.Net.HttpWebResponse)request.GetResponse();
            if (System.Net.HttpStatusCode.OK == response.StatusCode) {
                //read local
                if (System.IO.File.Exists(rootPath + "/config.json")) {
                    System.IO.StreamReader reader = new System.IO.StreamReader(response.GetResponseStream());
                    string strHttpFileContent = reader.ReadToEnd();

                    string strFileContent = System.IO.File.ReadAllText(rootPath + "/config.json");
                    if (strFileContent.Equals(strHttpFileContent)) {
                        //not need download
                        System.Threading.Thread threadReadConfig = new System.Threading.Thread(ThreadReadFile);
                        threadReadConfig.Start();
                    } else {
                        Json.JsonObject httpJsonObj = new Json.JsonObject(strHttpFileContent);
                        Json.JsonProperty httpDataProp = httpJsonObj["data"];
                        Json.JsonObject jsonObjLocal = new Json.JsonObject(strFileContent);
                        Json.JsonProperty localDataProp = jsonObjLocal["data"];
                        if (null == httpDataProp || null == localDataProp) {
                            Debug.LogError("parse config file error!");
                            return;
                        }
                        List<Json.JsonProperty> listHttp = httpDataProp.Items;
                        List<Json.JsonProperty> listLocal = localDataProp.Items;
                        int httpCount = listHttp.Count;
                        for (int i = 0; i < httpCount; i++) {
                            // Remote entries past the end of the cached list are treated as new
                            // and download both the main and small file sets.
                            if (i < listLocal.Count) {
                                Json.JsonProperty localVersionProp = localDataProp[i]["version"];
                                Json.JsonProperty httpVersionProp = listHttp[i]["version"];
                                if (null == httpVersionProp || null == localVersionProp) {
                                    Debug.LogError("data error!");
                                    return;
                                }
                                int nHttpVersion = (int)httpVersionProp.Number;
                                int nLocalVersion = (int)localVersionProp.Number;
                                if (nHttpVersion != nLocalVersion) {
                                    //download
                                    Json.JsonProperty np = listHttp[i]["name"];
                                    if (null == np) {
                                        Debug.LogError("data error!");
                                        return;
                                    }
                                    //spine files
                                    if (!this.DownloadFile(np.Value + ".atlas")) {
                                        //parse failed
                                        Debug.LogError("download failed");
                                        return;
                                    }

                                    if (!this.DownloadFile(np.Value + ".json")) {
                                        //parse failed
                                        Debug.LogError("download failed");
                                        return;
                                    }

                                    if (!this.DownloadFile(np.Value + ".png")) {
                                        //parse failed
                                        Debug.LogError("download failed");
                                        return;
                                    }
                                }

                                // The small set is checked separately, so it is downloaded even
                                // when the main version is unchanged.
                                httpVersionProp = listHttp[i]["versionSmall"];
                                localVersionProp = listLocal[i]["versionSmall"];
                                if (null == httpVersionProp || null == localVersionProp) {
                                    Debug.LogError("data error!");
                                    return;
                                }
                                int nHttpVersionSmall = (int)httpVersionProp.Number;
                                int nLocalVersionSmall = (int)localVersionProp.Number;
                                if (nHttpVersionSmall != nLocalVersionSmall) {
                                    //small
                                    Json.JsonProperty npSmall = listHttp[i]["nameSmall"];
                                    if (null == npSmall) {
                                        Debug.LogError("data error!");
                                        return;
                                    }
                                    if (!this.DownloadFile(npSmall.Value + ".atlas")) {
                                        //parse failed
                                        Debug.LogError("download failed");
                                        return;
                                    }

                                    if (!this.DownloadFile(npSmall.Value + ".json")) {
                                        //parse failed
                                        Debug.LogError("download failed");
                                        return;
                                    }

                                    if (!this.DownloadFile(npSmall.Value + ".png")) {
                                        //parse failed
                                        Debug.LogError("download failed");
                                        return;
                                    }
                                }
                            } else {
                                //first time
                                Json.JsonProperty np = listHttp[i]["name"];
                                if (null == np) {
                                    Debug.LogError("data error!");
                                    return;
                                }
                                //spine files
                                if (!this.DownloadFile(np.Value + ".atlas")) {
                                    //parse failed
                                    Debug.LogError("download failed");
                                    return;
                                }

                                if (!this.DownloadFile(np.Value + ".json")) {
                                    //parse failed
                                    Debug.LogError("download failed");
                                    return;
                                }

                                if (!this.DownloadFile(np.Value + ".png")) {
                                    //parse failed
                                    Debug.LogError("download failed");
                                    return;
                                }

                                //small
                                np = listHttp[i]["nameSmall"];
                                if (null == np) {
                                    Debug.LogError("data error!");
                                    return;
                                }
                                if (!this.DownloadFile(np.Value + ".atlas")) {
                                    //parse failed
                                    Debug.LogError("download failed");
                                    return;
                                }

                                if (!this.DownloadFile(np.Value + ".json")) {
                                    //parse failed
                                    Debug.LogError("download failed");
                                    return;
                                }

                                if (!this.DownloadFile(np.Value + ".png")) {
                                    //parse failed
                                    Debug.LogError("download failed");
                                    return;
                                }
                            }
                        }
                        //config file write
                        System.IO.File.WriteAllText(rootPath + "/config.json", strHttpFileContent);
                        System.Threading.Thread threadReadConfig = new System.Threading.Thread(this.ThreadReadFile);
                        threadReadConfig.Start();
                    }
                } else {
                    System.IO.StreamReader reader = new System.IO.StreamReader(response.GetResponseStream());
                    string strHttpFileContent = reader.ReadToEnd();

                    //parse json
                    Json.JsonObject httpJsonObj = new Json.JsonObject(strHttpFileContent);
                    Json.JsonProperty httpDataProp = httpJsonObj["data"];
                    if (null == httpDataProp) {
                        Debug.LogError("parse config file error!");
                        return;
                    }
                    List<Json.JsonProperty> listHttp = httpDataProp.Items;
                    int httpCount = listHttp.Count;
                    for (int i = 0; i < httpCount; i++) {
                        //spine files
                        Json.JsonProperty np = listHttp[i]["name"];
                        if (null == np) {
                            Debug.LogError("data error!");
                            return;
                        }

                        if (!this.DownloadFile(np.Value + ".atlas")) {
                            //parse failed
                            Debug.LogError("download failed");
                            return;
                        }

                        if (!this.DownloadFile(np.Value + ".json")) {
                            //parse failed
                            Debug.LogError("download failed");
                            return;
                        }

                        if (!this.DownloadFile(np.Value + ".png")) {
                            //parse failed
                            Debug.LogError("download failed");
                            return;
                        }

                        //small
                        np = listHttp[i]["nameSmall"];
                        if (null == np) {
                            Debug.LogError("data error!");
                            return;
                        }

                        if (!this.DownloadFile(np.Value + ".atlas")) {
                            //parse failed
                            Debug.LogError("download failed");
                            return;
                        }

                        if (!DownloadFile(np.Value + ".json")) {
                            //parse failed
                            Debug.LogError("download failed");
                            return;
                        }

                        if (!DownloadFile(np.Value + ".png")) {
                            //parse failed
                            Debug.LogError("download failed");
                            return;
                        }
                    }

                    //config file write
                    System.IO.File.WriteAllText(rootPath + "/config.json", strHttpFileContent);
                    System.Threading.Thread threadReadConfig = new System.Threading.Thread(ThreadReadFile);
                    threadReadConfig.Start();
                }
            } else {
                //download failed
                if (System.IO.File.Exists(rootPath + "/config.json")) {
                    System.Threading.Thread threadReadConfig = new System.Threading.Thread(ThreadReadFile);
                    threadReadConfig.Start();
                } else {
                    //error
                    Debug.LogError("download failed!");
                }
            }
        }
        catch (Exception) {
            if (System.IO.File.Exists(rootPath + "/config.json")) {
                System.Threading.Thread threadReadConfig = new System.Threading.Thread(ThreadReadFile);
                threadReadConfig.Start();
            } else {
                //error
                Debug.LogError("download failed!");
            }
        }
    }

    /// <summary>
    /// Marked Obsolete with error set to true; fetches one file into rootPath and returns false for
    /// a non-OK status, a first read returning nothing, or any exception.
    /// </summary>
    [Obsolete("DownloadFile has been deprecated. Use DownloadFileAsync instead)", true)]
    bool DownloadFile(string strNameAndExt) {
        try {
            string httpUrl = strHttpUrl + strNameAndExt;
            System.Net.HttpWebRequest request = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(httpUrl);
            request.Timeout = 10000;
            request.ReadWriteTimeout = 10000;
            System.Net.HttpWebResponse response = (System.Net.HttpWebResponse)request.GetResponse();
            if (System.Net.HttpStatusCode.OK == response.StatusCode) {
                // The buffer is sized from the response's ContentLength and filled by a single
                // Read call.
                byte[] fileBuffer = new byte[response.ContentLength];
                if (0 >= response.GetResponseStream().Read(fileBuffer, 0, (int)response.ContentLength)) {
                    return false;
                }
                System.IO.File.WriteAllBytes(rootPath + "/" + strNameAndExt, fileBuffer);
                return true;
            }
            return false;
        }
        catch (Exception ex) {
            Debug.Log(ex.Message);
            return false;
        }
    }

    /// <summary>
    /// Each step runs only if the previous one succeeded, and isCanShow becomes true only at the
    /// end of LoadGameFiles; exceptions such as a missing asset file or a duplicate name are caught
    /// here and leave isCanShow false.
    /// </summary>
    void ThreadReadFile() {
        try {
            if (!LoadConfig("config.json")) {
                Debug.LogError("load config file error!");
                return;
            }

            if (!GenRandShow()) {
                Debug.LogError("gen rand show error!");
                return;
            }

            if (!LoadGameFiles()) {
                Debug.LogError("load game file error!");
                return;
            }
        }
        catch (Exception ex) {
            if (LogLevel.LogLevel_Debug == logLevel) {
                Debug.Log(ex.ToString());
            }
        }
    }

    /// <summary>
    /// Skips LoadConfig and reuses listGame and showNumber as left by the previous load. Because
    /// GenRandShow overwrote showNumber with the count it selected, a refresh never selects more
    /// than last time: config showNumber 5 with only 3 uninstalled entries leaves 3 for every
    /// refresh.
    /// </summary>
    void ThreadRefreshReadFile() {
        try {
            if (!GenRandShow()) {
                Debug.LogError("gen rand show error!");
                return;
            }

            if (!LoadGameFiles()) {
                Debug.LogError("load game file error!");
                return;
            }
        }
        catch (Exception ex) {
            if (LogLevel.LogLevel_Debug == logLevel) {
                Debug.Log(ex.ToString());
            }
        }
    }

    /// <summary>
    /// Reads the cached config as UTF-8; "baseConfig" with "showNumber" and a top-level "data"
    /// array are required, while the open flags are optional and default to false. A missing file
    /// throws, which the calling thread method catches.
    /// </summary>
    bool LoadConfig(string fileName) {
        string strContent = System.IO.File.ReadAllText(rootPath + "/" + fileName, Encoding.UTF8);

        Json.JsonObject jsonObj = new Json.JsonObject(strContent);
        Json.JsonProperty jsonBaseProp = jsonObj["baseConfig"];
        if (null == jsonBaseProp) {
            Debug.LogError("parse base config file error!");
            return false;
        }

        Json.JsonProperty jsonShowNumberProp = jsonBaseProp["showNumber"];
        if (null == jsonShowNumberProp) {
            Debug.LogError("parse config number error!");
            return false;
        }

        showNumber = (int)jsonShowNumberProp.Number;

        // The initial value is always replaced; only the platform-specific keys "openSmallIOS" and
        // "openSmallAndroid" are ever read.
        string strName = "openSmall";
        if (isPlatformIOS) {
            strName = "openSmallIOS";
        } else {
            strName = "openSmallAndroid";
        }

        Json.JsonProperty jsonOpenSmallProp = jsonBaseProp[strName];
        if (null == jsonOpenSmallProp) {
            openSmall = false;
        } else {
            // Any value whose int cast is non-zero turns the flag on; 0.5 casts to 0 and counts as
            // off.
            openSmall = 0 != (int)jsonOpenSmallProp.Number;
        }

        string strFullscreen = "openFullScreen";
        if (isPlatformIOS) {
            strFullscreen = "openFullScreenIOS";
        } else {
            strFullscreen = "openFullScreenAndroid";
        }

        Json.JsonProperty jsonOpenFullscreenProp = jsonBaseProp[strFullscreen];
        if (null == jsonOpenFullscreenProp) {
            openFullScreen = false;
        } else {
            openFullScreen = 0 != (int)jsonOpenFullscreenProp.Number;
        }

        Json.JsonProperty jsonDataProp = jsonObj["data"];
        if (null == jsonDataProp) {
            Debug.LogError("parse config file error!");
            return false;
        }
        // Replaces the previous list; listShowIndex from an earlier load still indexes into it
        // until GenRandShow runs.
        listGame = jsonDataProp.Items;


        return true;
    }

    //rand show
    bool GenRandShow() {
        // Fills listShowIndex with the listGame indices to show and fixes currentShowGameIndex, in
        // one of three ways: every uninstalled entry when showNumber covers the whole list;
        // always-show entries plus random others when there are fewer always-show entries than
        // showNumber; otherwise a persisted rotation through the always-show entries. Entries with
        // "awaysShow" > 0 are always-show.
        if (null == listGame || listGame.Count <= 0) {
            Debug.LogError("argument errro!");
            return false;
        }
        // Cleared so Show and GetWindowGame refuse while listShowIndex and the collections are
        // being rebuilt.
        isCanShow = false;

        listShowIndex.Clear();
        int totalGameCount = listGame.Count;
        int curAwaysShowGameCount = 0;
        // A showNumber of zero or less disables the feature; returning false stops the load chain
        // before any assets are read.
        if (0 >= showNumber) {
            Debug.LogError("set not show");
            return false;
        } else if (showNumber >= totalGameCount) {
            //show all
            for (int i = 0; i < totalGameCount; i++) {
                // In this branch curAwaysShowGameCount counts every always-show entry, including
                // installed ones that are then skipped, so it can exceed the number of entries
                // actually added.
                Json.JsonProperty awaysShowProp = listGame[i]["awaysShow"];
                if (null != awaysShowProp) {
                    if (0 < (int)awaysShowProp.Number) {
                        if (curAwaysShowGameCount < totalGameCount) {
                            curAwaysShowGameCount++;
                        }
                    }
                }

                if (null != gameIsInstallApp) {
                    Json.JsonProperty packageNameProp = null;
                    if (isPlatformIOS) {
                        packageNameProp = listGame[i]["packageNameIOS"];
                    } else {
                        packageNameProp = listGame[i]["packageName"];
                    }

                    if (null != packageNameProp) {
                        if (gameIsInstallApp(packageNameProp.Value) != 0) {
                            continue;
                        }
                    }
                }

                listShowIndex.Add(i);
            }

            // Example: 6 entries, showNumber 8 and 2 installed give listShowIndex of the 4 others
            // in config order and showNumber 4.
            showNumber = listShowIndex.Count;
        } else {
            //rand and always show
            int awaysShowGameCount = 0;

            // Counts always-show entries that the install callback does not report as installed;
            // this count decides between the random branch and the rotation branch.
            for (int i = 0; i < totalGameCount; i++) {
                Json.JsonProperty awaysShowProp = listGame[i]["awaysShow"];
                if (null != awaysShowProp) {
                    if (0 < (int)awaysShowProp.Number) {
                        if (null != gameIsInstallApp) {
                            Json.JsonProperty packageNameProp = null;
                            if (isPlatformIOS) {
                                packageNameProp = listGame[i]["packageNameIOS"];
                            } else {
                                packageNameProp = listGame[i]["packageName"];
                            }

                            if (null != packageNameProp) {
                                if (gameIsInstallApp(packageNameProp.Value) != 0) {
                                    continue;
                                }
                            }
                        }
                        awaysShowGameCount++;
                    }
                }
            }

            // Example: 5 entries, showNumber 3, entries 1 and 3 always-show and none installed
            // gives awaysShowGameCount 2, so the random branch runs.
            if (awaysShowGameCount < showNumber) {
                //select random showNumber game from list
                List<int> tmpListGameIndex = new List<int>();
                //load index to tmpListGameIndex
                for (int i = 0; i < totalGameCount; i++) {
                    tmpListGameIndex.Add(i);
                }

                //init list
                for (int i = 0, j = 0; i < totalGameCount; i++) {
                    Json.JsonProperty awaysShowProp = listGame[i]["awaysShow"];
                    if (null != awaysShowProp) {
                        if (0 < (int)awaysShowProp.Number) {
                            if (curAwaysShowGameCount < showNumber) {
                                if (null != gameIsInstallApp) {
                                    Json.JsonProperty packageNameProp = null;
                                    if (isPlatformIOS) {
                                        packageNameProp = listGame[i]["packageNameIOS"];
                                    } else {
                                        packageNameProp = listGame[i]["packageName"];
                                    }

                                    if (null != packageNameProp) {
                                        if (gameIsInstallApp(packageNameProp.Value) != 0) {
                                            tmpListGameIndex.RemoveAt(j);
                                            continue;
                                        }
                                    }
                                }
                                listShowIndex.Add(i);
                                tmpListGameIndex.RemoveAt(j);
                                curAwaysShowGameCount++;
                            } else {
                                j++;
                            }
                        } else {
                            j++;
                        }
                    } else {
                        j++;
                    }
                }

                //rand
                System.Random random = new System.Random();
                // Draws showNumber - curAwaysShowGameCount distinct entries from the pool; an
                // installed draw is removed and the iteration repeated, and an empty pool stops
                // early. In the example one of 0, 2 or 4 is drawn, giving listShowIndex such as
                // [1, 3, 4].
                for (int i = 0; i < showNumber - curAwaysShowGameCount; i++) {
                    if (tmpListGameIndex.Count > 0) {
                        int nIndex = random.Next(tmpListGameIndex.Count);
                        if (null != gameIsInstallApp) {
                            Json.JsonProperty packageNameProp = null;
                            if (isPlatformIOS) {
                                packageNameProp = listGame[tmpListGameIndex[nIndex]]["packageNameIOS"];
                            } else {
                                packageNameProp = listGame[tmpListGameIndex[nIndex]]["packageName"];
                            }

                            if (null != packageNameProp) {
                                if (gameIsInstallApp(packageNameProp.Value) != 0) {
                                    tmpListGameIndex.RemoveAt(nIndex);
                                    i--;
                                    continue;
                                }
                            }
                        }
                        listShowIndex.Add(tmpListGameIndex[nIndex]);
                        tmpListGameIndex.RemoveAt(nIndex);
                    } else {
                        break;
                    }
                }

                // The always-show entries come first in listShowIndex, ahead of the random picks.
                showNumber = listShowIndex.Count;
            } else {
                //rand awaysShow flag number and  not random number from awaysShow flag
                int index = 0;
                try {
                    // The stored start index wraps to 0 once it reaches awaysShowGameCount, and
                    // the next start is written back, so each launch starts one entry further on.
                    // An unreadable file makes int.Parse throw, which the empty catch swallows,
                    // possibly leaving listShowIndex empty so that LoadGameFiles fails.
                    if (System.IO.File.Exists(rootPath + strAwaysShowIndexFile)) {
                        string strContent = System.IO.File.ReadAllText(rootPath + strAwaysShowIndexFile);
                        index = int.Parse(strContent);
                        if (index >= awaysShowGameCount) {
                            index = 0;
                        }
                        System.IO.File.WriteAllText(rootPath + strAwaysShowIndexFile, "" + (index + 1));
                    } else {
                        index = 0;
                        System.IO.File.WriteAllText(rootPath + strAwaysShowIndexFile, "1");
                    }

                    int awaysShowFlagCounter = 0;
                    for (int i = 0; i < totalGameCount; i++) {
                        Json.JsonProperty awaysShowProp = listGame[i]["awaysShow"];
                        if (null != awaysShowProp) {
                            if (0 < (int)awaysShowProp.Number) {
                                if (null != gameIsInstallApp) {
                                    Json.JsonProperty packageNameProp = null;
                                    if (isPlatformIOS) {
                                        packageNameProp = listGame[i]["packageNameIOS"];
                                    } else {
                                        packageNameProp = listGame[i]["packageName"];
                                    }

                                    if (null != packageNameProp) {
                                        if (gameIsInstallApp(packageNameProp.Value) != 0) {
                                            continue;
                                        }
                                    }
                                }

                                // Skips the first index uninstalled always-show entries, then
                                // collects until showNumber are taken, wrapping to the start of
                                // listGame once past the last one. Example: always-show A, B, C,
                                // D, showNumber 2 and stored start 3 select D then A; the file
                                // then holds 4, which wraps to 0 next time and selects A, B.
                                if (awaysShowFlagCounter < index) {
                                    awaysShowFlagCounter++;
                                    continue;
                                }
                                listShowIndex.Add(i);
                                awaysShowFlagCounter++;
                                if (listShowIndex.Count >= showNumber) {
                                    break;
                                }
                                if (awaysShowFlagCounter >= awaysShowGameCount) {
                                    // Setting i to -1 makes the loop's i++ restart at entry 0.
                                    i = -1;
                                    index = 0;
                                    awaysShowFlagCounter = 0;
                                }
                            }
                        }
                    }
                }
                catch (Exception) {
                    //error
                }
            }
        }

        //gen loop show index
        if (curAwaysShowGameCount > 0) {
            try {
                if (System.IO.File.Exists(rootPath + strLoopShowIndexFile)) {
                    string strContent = System.IO.File.ReadAllText(rootPath + strLoopShowIndexFile);
                    int nCurGameIndex = int.Parse(strContent);
                    if (nCurGameIndex >= curAwaysShowGameCount) {
                        nCurGameIndex = 0;
                    }
                    currentShowGameIndex = nCurGameIndex;
                    System.IO.File.WriteAllText(rootPath + strLoopShowIndexFile, "" + (nCurGameIndex + 1));
                } else {
                    currentShowGameIndex = 0;
                    System.IO.File.WriteAllText(rootPath + strLoopShowIndexFile, "1");
                }
            }
            catch (Exception) {
                //error
            }
        }

        if (listShowIndex.Count > 0) {
            // Layout values come from the first selected entry; when smallWH is present,
            // widthOffset and bottomOffset are read from the same entry without a null check, so
            // an entry carrying smallWH is expected to carry both. Without smallWH, tiles get size
            // 0 and the offsets keep their previous values.
            Json.JsonProperty smallWHProp = listGame[listShowIndex[0]]["smallWH"];
            Json.JsonProperty widthOffsetProp = listGame[listShowIndex[0]]["widthOffset"];
            Json.JsonProperty bottomOffsetProp = listGame[listShowIndex[0]]["bottomOffset"];
            if (null != smallWHProp) {
                smallWH = (float)smallWHProp.Number;
                widthOffset = (float)widthOffsetProp.Number;
                bottomOffset = (float)bottomOffsetProp.Number;
            } else {
                smallWH = 0;
            }
        } else {
            smallWH = 0;
        }
        return true;
    }

    /// <summary>
    /// Reads every asset of each selected entry from rootPath/&lt;name&gt;/, the folder SaveZip
    /// unpacked that entry into, and only then sets isCanShow. The first missing config key returns
    /// false with the collections partly filled; a missing file or a name repeated across selected
    /// entries throws out of Add or File.Read, which the calling thread method catches.
    /// </summary>
    bool LoadGameFiles() {
        if (null == listShowIndex || listShowIndex.Count <= 0) {
            Debug.LogError("argument error!");
            return false;
        }
        // Cleared before the collections are emptied so the main thread's IsCanShow checks refuse
        // during the rebuild.
        isCanShow = false;

        //spine files
        dicJson.Clear();
        dicAtlas.Clear();
        dicTexture.Clear();

        //small
        dicJsonSmall.Clear();
        dicAtlasSmall.Clear();
        dicTextureSmall.Clear();

        dicJsonPlay.Clear();
        dicAtlasPlay.Clear();
        dicTexturePlay.Clear();

        //user
        listBgImg.Clear();
        listPlayImg.Clear();
        listCloseImg.Clear();
        listPrivacyImg.Clear();
        listScrollBgImg.Clear();
        listSmallBgImg.Clear();

        //.json datas
        foreach (int nIndex in listShowIndex) {
            if (nIndex >= listGame.Count) {
                Debug.LogError("unexpected error!");
                return false;
            }
            Json.JsonProperty prop = listGame[nIndex]["name"];
            if (null == prop) {
                Debug.LogError("game data error!");
                return false;
            }
            Json.JsonProperty propSmall = listGame[nIndex]["nameSmall"];
            if (null == propSmall) {
                Debug.LogError("game data error!");
                return false;
            }

            Json.JsonProperty propPlay = listGame[nIndex]["playAnim"];
            if (null == propPlay) {
                Debug.LogError("game data error!");
                return false;
            }

            Json.JsonProperty bgProp = listGame[nIndex]["bgImage"];
            if (null == bgProp) {
                Debug.LogError("game data error!");
                return false;
            }
            Json.JsonProperty playProp = listGame[nIndex]["playImage"];
            if (null == playProp) {
                Debug.LogError("game data error!");
                return false;
            }
            Json.JsonProperty closeProp = listGame[nIndex]["closeImage"];
            if (null == closeProp) {
                Debug.LogError("game data error!");
                return false;
            }
            Json.JsonProperty privacyProp = listGame[nIndex]["privacyImage"];
            if (null == privacyProp) {
                Debug.LogError("game data error!");
                return false;
            }
            Json.JsonProperty scrollBgProp = listGame[nIndex]["scrollBgImage"];
            if (null == scrollBgProp) {
                Debug.LogError("game data error!");
                return false;
            }
            Json.JsonProperty smallBgProp = listGame[nIndex]["smallBgImage"];
            if (null == smallBgProp) {
                Debug.LogError("game data error!");
                return false;
            }

            //normal
            string strFileName = prop.Value;

            string strContent = System.IO.File.ReadAllText(rootPath + "/" + strFileName + "/" + strFileName + ".json", Encoding.UTF8);
            string atlasContent = System.IO.File.ReadAllText(rootPath + "/" + strFileName + "/" + strFileName + ".atlas", Encoding.UTF8);
            byte[] textureBytes = System.IO.File.ReadAllBytes(rootPath + "/" + strFileName + "/" + strFileName + ".png");

            // Add throws if two selected entries share a name.
            dicJson.Add(strFileName, strContent);
            dicAtlas.Add(strFileName, atlasContent);
            dicTexture.Add(strFileName, textureBytes);

            //small
            string strFileNameSmall = propSmall.Value;

            // The small and play skeletons are read from the main entry's folder, under their own
            // file names.
            strContent = System.IO.File.ReadAllText(rootPath + "/" + strFileName + "/" + strFileNameSmall + ".json", Encoding.UTF8);
            atlasContent = System.IO.File.ReadAllText(rootPath + "/" + strFileName + "/" + strFileNameSmall + ".atlas", Encoding.UTF8);
            textureBytes = System.IO.File.ReadAllBytes(rootPath + "/" + strFileName + "/" + strFileNameSmall + ".png");

            dicJsonSmall.Add(strFileNameSmall, strContent);
            dicAtlasSmall.Add(strFileNameSmall, atlasContent);
            dicTextureSmall.Add(strFileNameSmall, textureBytes);

            //play
            string strFileNamePlay = propPlay.Value;
            strContent = System.IO.File.ReadAllText(rootPath + "/" + strFileName + "/" + strFileNamePlay + ".json", Encoding.UTF8);
            atlasContent = System.IO.File.ReadAllText(rootPath + "/" + strFileName + "/" + strFileNamePlay + ".atlas", Encoding.UTF8);
            textureBytes = System.IO.File.ReadAllBytes(rootPath + "/" + strFileName + "/" + strFileNamePlay + ".png");
            dicJsonPlay.Add(strFileNamePlay, strContent);
            dicAtlasPlay.Add(strFileNamePlay, atlasContent);
            dicTexturePlay.Add(strFileNamePlay, textureBytes);

            //user bytes
            byte[] userBytes = System.IO.File.ReadAllBytes(rootPath + "/" + strFileName + "/" + playProp.Value);
            listPlayImg.Add(userBytes);

            userBytes = System.IO.File.ReadAllBytes(rootPath + "/" + strFileName + "/" + closeProp.Value);
            listCloseImg.Add(userBytes);

            userBytes = System.IO.File.ReadAllBytes(rootPath + "/" + strFileName + "/" + privacyProp.Value);
            listPrivacyImg.Add(userBytes);

            userBytes = System.IO.File.ReadAllBytes(rootPath + "/" + strFileName + "/" + bgProp.Value);
            listBgImg.Add(userBytes);

            userBytes = System.IO.File.ReadAllBytes(rootPath + "/" + strFileName + "/" + scrollBgProp.Value);
            listScrollBgImg.Add(userBytes);

            userBytes = System.IO.File.ReadAllBytes(rootPath + "/" + strFileName + "/" + smallBgProp.Value);
            listSmallBgImg.Add(userBytes);
        }
        isCanShow = true;

        return true;
    }


    /// <summary>
    /// Builds or updates the full-screen overlay for the entry at currentShowGameIndex: background,
    /// main skeleton, a strip of small tiles for the other shown entries, Close, Privacy, a Play
    /// button revealed when the main animation completes and its animation. Objects are created
    /// once and reconfigured on later calls. The first failure returns false and leaves the overlay
    /// partly updated.
    /// </summary>
    bool CreatePushAdGameObject() {
        if (null == pushadObj) {
            Debug.LogError("please init first");
            return false;
        }

        //foreach
        var itor = dicJson.GetEnumerator();
        // The dictionaries have no index access, so the enumerator is advanced to position
        // currentShowGameIndex; example: index 2 needs three MoveNext calls in total.
        if (!itor.MoveNext()) {
            Debug.LogError("no data to show");
            return false;
        }

        //set current show game
        for (int i = 0; i < currentShowGameIndex; i++) {
            if (!itor.MoveNext()) {
                Debug.LogError("no data to show");
                return false;
            }
        }

        //current index
        if (!dicAtlas.TryGetValue(itor.Current.Key, out string atlasContent)) {
            Debug.LogError("unexpected error!" + itor.Current.Key);
            return false;
        }
        if (!dicTexture.TryGetValue(itor.Current.Key, out byte[] byteTexture)) {
            Debug.LogError("unexpected error!" + itor.Current.Key);
            return false;
        }
        // LoadImage resizes the 0x0 texture to the PNG's own size.
        Texture2D texture = new Texture2D(0, 0);
        if (!texture.LoadImage(byteTexture)) {
            Debug.LogError("load image error" + itor.Current.Key);
            return false;
        }
        texture.name = itor.Current.Key;

        if (null == backgroundObj) {
            backgroundObj = new GameObject();
            backgroundObj.transform.SetParent(pushadObj.transform);
            backgroundObj.transform.localPosition = Vector3.zero;
            backgroundObj.name = "Background";
            backgroundObj.transform.localScale = Vector3.one;
            // Sized 1440x1920 around the canvas centre, wider than the reference width so it fills
            // height-matched canvases wider than 1080.
            RectTransform backgroundRT = backgroundObj.AddComponent<RectTransform>();
            backgroundRT.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, backgroundSize.x);
            backgroundRT.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, backgroundSize.y);
        }
        Image imgBg = backgroundObj.GetComponent<Image>();
        if (null == imgBg) {
            imgBg = backgroundObj.AddComponent<Image>();
            imgBg.type = Image.Type.Simple;
        }

        Texture2D texture2DBg = new Texture2D(0, 0);
        if (currentShowGameIndex < listBgImg.Count) {
            if (!texture2DBg.LoadImage(listBgImg[currentShowGameIndex])) {
                Debug.LogError("load image error!");
                return false;
            }
            imgBg.sprite = Sprite.Create(texture2DBg, new Rect(0, 0, texture2DBg.width, texture2DBg.height), new Vector2(0.5f, 0.5f));
        } else {
            Debug.LogError("unexpected error!");
            return false;
        }

        //pushad
        if (null == spineObj) {
            spineObj = new GameObject();
            spineObj.transform.SetParent(pushadObj.transform);
            spineObj.transform.localPosition = Vector3.zero;
            spineObj.name = "PushAd";
            spineObj.transform.localScale = Vector3.one;

            // On screens narrower than 9:16 the 1080x1920 skeleton area is shrunk by fScaleWidth
            // so it fits the visible width; example: 0.82 on a 1080x2340 screen.
            if (fScaleWidth < 1) {
                spineObj.transform.localScale = new Vector3(fScaleWidth, fScaleWidth, 1);
            }

            RectTransform rectTransform = spineObj.AddComponent<RectTransform>();
            rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, resolution.x);
            rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, resolution.y);

            Button btn = spineObj.AddComponent<Button>();
            ColorBlock colorBlock = btn.colors;
            // Making the pressed colour equal the normal colour removes the press tint from the
            // skeleton area.
            colorBlock.pressedColor = colorBlock.normalColor;
            btn.colors = colorBlock;
            // Registered once when spineObj is created; it reads currentShowGameIndex at click
            // time, so it follows later entry switches without re-registering.
            btn.onClick.AddListener(() => {
                if (listShowIndex.Count > currentShowGameIndex) {
                    if (listGame.Count > listShowIndex[currentShowGameIndex]) {
                        Json.JsonProperty packageNameProp = null;
                        if (isPlatformIOS) {
                            packageNameProp = listGame[listShowIndex[currentShowGameIndex]]["packageNameIOS"];
                        } else {
                            packageNameProp = listGame[listShowIndex[currentShowGameIndex]]["packageName"];
                        }
                        Json.JsonProperty appIDProp = listGame[listShowIndex[currentShowGameIndex]]["iosAppID"];
                        if (null == packageNameProp || null == appIDProp) {
                            Debug.LogError("data error!");
                        } else {
                            if (null != gameClick) {
                                gameClick(packageNameProp.Value, appIDProp.Value);
                            }
                        }
                    } else {
                        Debug.LogError("unexpected error!");
                    }
                } else {
                    Debug.LogError("unexpected error!");
                }
            });
        }

        SkeletonGraphic skeletonGraphic = spineObj.GetComponent<SkeletonGraphic>();
        if (null == skeletonGraphic) {
            skeletonGraphic = spineObj.AddComponent<SkeletonGraphic>();
        }

        // Atlas and skeleton data are rebuilt from the cached text and bytes on every call, using
        // the "PushAd" shader loaded from Resources and a skeleton scale of 0.01.
        AtlasAsset atlas = AtlasAsset.CreateRuntimeInstance(atlasContent, texture, Resources.Load<Shader>("PushAd"), true);
        SkeletonDataAsset dataAsset = SkeletonDataAsset.CreateRuntimeInstance(itor.Current.Value, atlas, true, 0.01f);

        skeletonGraphic.skeletonDataAsset = dataAsset;
        skeletonGraphic.material = dataAsset.atlasAssets[0].materials[0];
        skeletonGraphic.Initialize(true);

        // Played once without looping, so the Complete handler below runs when it ends.
        skeletonGraphic.AnimationState.SetAnimation(0, animationName, false);
        skeletonGraphic.Update(0);

        //animation end, then active play
        skeletonGraphic.AnimationState.Complete += (trackEntry) => {
            if (null != playObj) {
                playObj.SetActive(true);
                this.PopupAnimation(playObj, 0.2f);
            }
            if (null != playAnimObj) {
                SkeletonGraphic playAnimSkeleton = playAnimObj.GetComponent<SkeletonGraphic>();
                if (null != playAnimSkeleton) {
                    playAnimObj.SetActive(true);
                    Dictionary<string, string>.Enumerator itorPlay = dicJsonPlay.GetEnumerator();
                    if (!itorPlay.MoveNext()) {
                        Debug.LogError("no data to show");
                        return;
                    }

                    //set current show game
                    for (int i = 0; i < currentShowGameIndex; i++) {
                        if (!itorPlay.MoveNext()) {
                            Debug.LogError("no data to show");
                            return;
                        }
                    }

                    //current index
                    if (!dicAtlasPlay.TryGetValue(itorPlay.Current.Key, out atlasContent)) {
                        Debug.LogError("unexpected error!" + itorPlay.Current.Key);
                        return;
                    }
                    if (!dicTexturePlay.TryGetValue(itorPlay.Current.Key, out byteTexture)) {
                        Debug.LogError("unexpected error!" + itorPlay.Current.Key);
                        return;
                    }
                    Texture2D texturePlay = new Texture2D(0, 0);
                    if (!texturePlay.LoadImage(byteTexture)) {
                        Debug.LogError("load image error" + itorPlay.Current.Key);
                        return;
                    }
                    texturePlay.name = itorPlay.Current.Key;

                    AtlasAsset atlasPlay = AtlasAsset.CreateRuntimeInstance(atlasContent, texturePlay, Resources.Load<Shader>("PushAd"), true);
                    SkeletonDataAsset dataAssetPlay = SkeletonDataAsset.CreateRuntimeInstance(itorPlay.Current.Value, atlasPlay, true, 0.01f);

                    playAnimSkeleton.skeletonDataAsset = dataAssetPlay;
                    playAnimSkeleton.material = dataAssetPlay.atlasAssets[0].materials[0];
                    playAnimSkeleton.Initialize(true);

                    playAnimSkeleton.AnimationState.SetAnimation(0, animationName, false);
                    playAnimSkeleton.Update(0);
                }
            }
        };


        // The scroll strip, its ViewPort and Content children are built once; later calls only
        // resize and refill them.
        if (null == scrollObj) {
            scrollObj = new GameObject();
            scrollObj.transform.SetParent(pushadObj.transform);
            scrollObj.transform.localPosition = Vector3.zero;
            scrollObj.name = "PushAdScroll";
        }
        ScrollRect scroll = scrollObj.GetComponent<ScrollRect>();
        if (null == scroll) {
            scroll = scrollObj.AddComponent<ScrollRect>();
            scroll.horizontal = true;
            scroll.vertical = false;

            GameObject viewPortObj = new GameObject();
            viewPortObj.transform.SetParent(scrollObj.transform);
            viewPortObj.transform.localPosition = Vector3.zero;
            viewPortObj.name = "ViewPort";

            RectTransform viewPortRT = viewPortObj.AddComponent<RectTransform>();
            // The viewport stretches over the whole scroll rect, and the content is anchored to
            // its top edge with a top-left pivot.
            viewPortRT.anchorMin = new Vector2(0, 0);
            viewPortRT.anchorMax = new Vector2(1, 1);
            viewPortRT.pivot = new Vector2(0, 1);

            Mask viewPortMask = viewPortObj.AddComponent<Mask>();
            viewPortMask.showMaskGraphic = false;
            // The Image gives the Mask a graphic to clip with, and showMaskGraphic = false keeps
            // that graphic itself invisible.
            viewPortObj.AddComponent<Image>();

            GameObject contentObj = new GameObject();
            contentObj.transform.SetParent(viewPortObj.transform);
            contentObj.transform.localPosition = Vector3.zero;
            contentObj.name = "Content";
            RectTransform contentObjRT = contentObj.AddComponent<RectTransform>();
            contentObjRT.anchorMin = new Vector2(0, 1);
            contentObjRT.anchorMax = new Vector2(1, 1);
            contentObjRT.pivot = new Vector2(0, 1);

            scroll.viewport = (RectTransform)viewPortObj.transform;
            scroll.content = (RectTransform)contentObj.transform;
        }


        Image imgScrollBg = scrollObj.GetComponent<Image>();
        if (null == imgScrollBg) {
            imgScrollBg = scrollObj.AddComponent<Image>();
            imgScrollBg.type = Image.Type.Simple;
        }

        Texture2D texture2DScrollBg = new Texture2D(0, 0);
        if (currentShowGameIndex < listScrollBgImg.Count) {
            if (!texture2DScrollBg.LoadImage(listScrollBgImg[currentShowGameIndex])) {
                Debug.LogError("load image error!");
                return false;
            }
            imgScrollBg.sprite = Sprite.Create(texture2DScrollBg, new Rect(0, 0, texture2DScrollBg.width, texture2DScrollBg.height), new Vector2(0.5f, 0.5f));
        } else {
            Debug.LogError("unexpected error!");
            return false;
        }
        // The strip holds showNumber - 1 tiles, since the featured entry is not repeated, each
        // preceded by widthOffset. Example: smallWH 200, widthOffset 20 and showNumber 4 give a
        // width of 200 * 3 + 20 * 4 = 680 and a height of 200 + 2 * 10 = 220.
        float fScrollSumWidth = smallWH * (showNumber - 1) + widthOffset * showNumber;
        float fScrollSumHeight = smallWH + heightOffset * 2;
        // With other entries to show, the strip is anchored at the bottom centre and raised by
        // half its height plus bottomOffset, so its bottom edge sits bottomOffset above the canvas
        // bottom; example: 220 / 2 + 10 = 120.
        if (showNumber > 1) {
            RectTransform scrollRect = (RectTransform)scrollObj.transform;
            scrollRect.pivot = new Vector2(0.5f, 0.5f);
            scrollRect.anchorMax = new Vector2(0.5f, 0);
            scrollRect.anchorMin = new Vector2(0.5f, 0);
            scrollRect.localScale = Vector3.one;
            scrollRect.anchoredPosition = new Vector2(0, (fScrollSumHeight / 2f + bottomOffset) * scrollRect.localScale.y);
            scrollRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, scrollWidth);
            scrollRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, fScrollSumHeight);

            RectTransform viewPortRect = (RectTransform)scrollRect.Find("ViewPort");
            viewPortRect.anchoredPosition = new Vector2(0, 0);
            viewPortRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, scrollWidth);
            viewPortRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, fScrollSumHeight);

            RectTransform contentRect = (RectTransform)viewPortRect.Find("Content");
            contentRect.anchoredPosition = new Vector2(0, 0);
            contentRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, fScrollSumWidth);
            contentRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, fScrollSumHeight);
        } else {
            RectTransform scrollRect = (RectTransform)scrollObj.transform;
            scrollRect.localPosition = Vector3.zero;
            scrollRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 0);
            scrollRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 0);

        }

        Transform contentObjTrans = scrollObj.transform.Find("ViewPort").Find("Content");
        int nChildCount = contentObjTrans.childCount;
        // The existing tiles are reused only when Content already holds one child per non-featured
        // entry, dicJson.Count - 1; otherwise they are destroyed and rebuilt. Destroy takes effect
        // at the end of the frame, so the old children are still present while the new ones are
        // added.
        if (nChildCount + 1 != dicJson.Count) {
            for (int i = 0; i < nChildCount; i++) {
                UnityEngine.Object.Destroy(contentObjTrans.GetChild(i).gameObject);
            }

            //smallobjs
            var itorSmall = dicJsonSmall.GetEnumerator();

            int curIndex = 0;
            int childIndex = 0;
            // curIndex is the dictionary position and skips the featured entry, while childIndex
            // counts placed tiles; the tile is named after curIndex so a click can recover its
            // position.
            while (itorSmall.MoveNext()) {
                if (curIndex == currentShowGameIndex) {
                    curIndex++;
                    continue;
                }

                //current index
                if (!dicAtlasSmall.TryGetValue(itorSmall.Current.Key, out atlasContent)) {
                    Debug.LogError("unexpected error!" + itorSmall.Current.Key);
                    return false;
                }
                if (!dicTextureSmall.TryGetValue(itorSmall.Current.Key, out byteTexture)) {
                    Debug.LogError("unexpected error!" + itorSmall.Current.Key);
                    return false;
                }
                texture = new Texture2D(0, 0);
                if (!texture.LoadImage(byteTexture)) {
                    Debug.LogError("load image error" + itorSmall.Current.Key);
                    return false;
                }
                texture.name = itorSmall.Current.Key;

                GameObject gameObjTmp = new GameObject(curIndex + "");
                gameObjTmp.transform.SetParent(contentObjTrans);
                gameObjTmp.transform.localScale = Vector3.one;
                gameObjTmp.transform.localPosition = Vector3.zero;
                skeletonGraphic = gameObjTmp.AddComponent<SkeletonGraphic>();
                RectTransform rectTransform = (RectTransform)gameObjTmp.transform;
                // Centres each tile within a content width of fScrollSumWidth. Example with the
                // numbers above: childIndex 0 gives 0 + 20 + 100 - 340 = -220, childIndex 1 gives
                // 0 and childIndex 2 gives 220.
                rectTransform.anchoredPosition = new Vector2(childIndex * (smallWH + widthOffset) + widthOffset + (smallWH / 2) - fScrollSumWidth / 2, 0);
                // Both counters are incremented before the tween below, so its delay and
                // completion flag see the incremented childIndex.
                curIndex++;
                childIndex++;
                rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, smallWH);
                rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, smallWH);

                atlas = AtlasAsset.CreateRuntimeInstance(atlasContent, texture, Resources.Load<Shader>("PushAd"), true);
                dataAsset = SkeletonDataAsset.CreateRuntimeInstance(itorSmall.Current.Value, atlas, true, 0.01f);

                skeletonGraphic.skeletonDataAsset = dataAsset;
                skeletonGraphic.material = dataAsset.atlasAssets[0].materials[0];
                skeletonGraphic.Initialize(true);

                skeletonGraphic.AnimationState.SetAnimation(0, animationName, true);
                skeletonGraphic.Update(0);

                Button btn = gameObjTmp.AddComponent<Button>();
                btn.onClick.AddListener(() => {
                    // The name is parsed at click time, so renaming a tile in the reuse branch
                    // changes which entry its click opens.
                    OnClickGameSmall(int.Parse(gameObjTmp.name));
                });
                gameObjTmp.AddComponent<ScrollItemAnimation>();


                GameObject bgObjTmp = new GameObject();
                bgObjTmp.transform.SetParent(gameObjTmp.transform);
                bgObjTmp.transform.localPosition = Vector3.zero;
                bgObjTmp.name = "Background";
                bgObjTmp.transform.localScale = Vector3.one;

                Image imgBgTmp = bgObjTmp.AddComponent<Image>();
                imgBgTmp.type = Image.Type.Simple;
                Texture2D bgTexture = new Texture2D(0, 0);
                // Every tile gets the small background of the entry at currentShowGameIndex, sized
                // to that image's pixel size.
                if (currentShowGameIndex < listSmallBgImg.Count) {
                    if (!bgTexture.LoadImage(listSmallBgImg[currentShowGameIndex])) {
                        Debug.LogError("load image error!");
                        return false;
                    }
                    imgBgTmp.sprite = Sprite.Create(bgTexture, new Rect(0, 0, bgTexture.width, bgTexture.height), new Vector2(0.5f, 0.5f));

                    RectTransform bgRT = bgObjTmp.GetComponent<RectTransform>();
                    if (null != bgRT) {
                        bgRT.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, bgTexture.width);
                        bgRT.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, bgTexture.height);
                    }
                } else {
                    Debug.LogError("unexpected error!");
                    return false;
                }

                // The button stays disabled while the tile slides in.
                btn.enabled = false;
                // Each tile starts left of its place by the width of all tiles plus 50 and eases
                // in over 1 second; the delay (showNumber - childIndex) * 0.1 makes the rightmost
                // tile start first. Example: showNumber 4 gives delays 0.3, 0.2 and 0.1 for
                // childIndex 1, 2 and 3. iTween sends the "oncomplete" message to the tile with
                // true only for the first tile.
                iTween.MoveFrom(gameObjTmp, iTween.Hash(
                        "position", new Vector3(rectTransform.transform.localPosition.x - ((showNumber - 1) * (smallWH + widthOffset) + animBaseOffset), rectTransform.transform.localPosition.y, rectTransform.transform.localPosition.z),
                        "time", animMoveTime,
                        "delay", (showNumber - childIndex) * animDelayTime,
                        "easetype", iTween.EaseType.easeOutQuint,
                        "islocal", true,
                        "oncomplete", "oncomplete",
                        "oncompleteparams", childIndex == 1
                ));
            }

        } else {
            // The reuse branch points each existing child at the next non-featured small skeleton
            // and renames it to that entry's dictionary position. Example: four entries with
            // currentShowGameIndex 1 give children named "0", "2" and "3".
            int smallChildCounter = 0;

            //smallobjs
            var itorSmall = dicJsonSmall.GetEnumerator();

            for (int index = 0; index < nChildCount; index++) {
                GameObject gameObjTmp = contentObjTrans.GetChild(index).gameObject;
                skeletonGraphic = gameObjTmp.GetComponent<SkeletonGraphic>();
                if (null == skeletonGraphic) {
                    skeletonGraphic = gameObjTmp.AddComponent<SkeletonGraphic>();
                }

                RectTransform rectTransform = (RectTransform)gameObjTmp.transform;
                rectTransform.anchoredPosition = new Vector2(index * (smallWH + widthOffset) + widthOffset + (smallWH / 2) - fScrollSumWidth / 2, 0);
                rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, smallWH);
                rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, smallWH);

                if (!itorSmall.MoveNext()) {
                    Debug.LogError("no small data to show");
                    return false;
                }

                if (smallChildCounter == currentShowGameIndex) {
                    smallChildCounter++;
                    if (!itorSmall.MoveNext()) {
                        Debug.LogError("no small data to show");
                        return false;
                    }
                    gameObjTmp.name = "" + (smallChildCounter);
                    smallChildCounter++;
                } else {
                    gameObjTmp.name = "" + (smallChildCounter);
                    smallChildCounter++;
                }
                //current index
                if (!dicAtlasSmall.TryGetValue(itorSmall.Current.Key, out atlasContent)) {
                    Debug.LogError("unexpected error!" + itorSmall.Current.Key);
                    return false;
                }
                if (!dicTextureSmall.TryGetValue(itorSmall.Current.Key, out byteTexture)) {
                    Debug.LogError("unexpected error!" + itorSmall.Current.Key);
                    return false;
                }
                texture = new Texture2D(0, 0);
                if (!texture.LoadImage(byteTexture)) {
                    Debug.LogError("load image error" + itorSmall.Current.Key);
                    return false;
                }
                texture.name = itorSmall.Current.Key;
                atlas = AtlasAsset.CreateRuntimeInstance(atlasContent, texture, Resources.Load<Shader>("PushAd"), true);
                dataAsset = SkeletonDataAsset.CreateRuntimeInstance(itorSmall.Current.Value, atlas, true, 0.01f);

                skeletonGraphic.skeletonDataAsset = dataAsset;
                skeletonGraphic.material = dataAsset.atlasAssets[0].materials[0];
                skeletonGraphic.Initialize(true);

                skeletonGraphic.AnimationState.SetAnimation(0, animationName, true);
                skeletonGraphic.Update(0);

                Transform transBg = gameObjTmp.transform.Find("Background");
                if (null != transBg) {
                    Image imgBgTmp = transBg.GetComponent<Image>();
                    if (null != imgBgTmp) {
                        Texture2D bgTexture = new Texture2D(0, 0);
                        if (currentShowGameIndex < listSmallBgImg.Count) {
                            if (!bgTexture.LoadImage(listSmallBgImg[currentShowGameIndex])) {
                                Debug.LogError("load image error!");
                                return false;
                            }
                            imgBgTmp.sprite = Sprite.Create(bgTexture, new Rect(0, 0, bgTexture.width, bgTexture.height), new Vector2(0.5f, 0.5f));

                            RectTransform bgRT = transBg.gameObject.GetComponent<RectTransform>();
                            if (null != bgRT) {
                                bgRT.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, bgTexture.width);
                                bgRT.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, bgTexture.height);
                            }
                        } else {
                            Debug.LogError("unexpected error!");
                            return false;
                        }
                    }
                }

                Button btn = gameObjTmp.GetComponent<Button>();
                if(null != btn)
                {
                    btn.enabled = false;
                }

                // Same slide-in as for new tiles, with the delay computed from the zero-based
                // index; index 0, the leftmost tile, starts last and gets the true completion
                // flag.
                iTween.MoveFrom(gameObjTmp, iTween.Hash(
                        "position", new Vector3(rectTransform.transform.localPosition.x - ((showNumber - 1) * (smallWH + widthOffset) + animBaseOffset), rectTransform.transform.localPosition.y, rectTransform.transform.localPosition.z),
                        "time", animMoveTime,
                        "delay", (showNumber - index - 1) * animDelayTime,
                        "easetype", iTween.EaseType.easeOutQuint,
                        "islocal", true,
                        "oncomplete", "oncomplete",
                        "oncompleteparams", index == 0
                ));
            }
        }

        // Created after the background, skeleton and strip, and moved last among its siblings, so
        // it draws above them; Privacy and Play are added the same way afterwards.
        if (null == closeObj) {
            closeObj = new GameObject();
            closeObj.transform.SetParent(pushadObj.transform);
            closeObj.transform.localPosition = Vector3.zero;
            closeObj.name = "Close";
            closeObj.transform.SetAsLastSibling();
            closeObj.transform.localScale = Vector3.one;

            Button btnClose = closeObj.AddComponent<Button>();
            btnClose.onClick.AddListener(() => {
                if (listShowIndex.Count > currentShowGameIndex) {
                    if (listGame.Count > listShowIndex[currentShowGameIndex]) {
                        Json.JsonProperty packageNameProp = null;
                        if (isPlatformIOS) {
                            packageNameProp = listGame[listShowIndex[currentShowGameIndex]]["packageNameIOS"];
                        } else {
                            packageNameProp = listGame[listShowIndex[currentShowGameIndex]]["packageName"];
                        }
                        Json.JsonProperty appIDProp = listGame[listShowIndex[currentShowGameIndex]]["iosAppID"];
                        if (null == packageNameProp || null == appIDProp) {
                            Debug.LogError("data error!");
                        } else {
                            if (null != gameClose) {
                                gameClose(packageNameProp.Value, appIDProp.Value);
                            }
                        }
                    } else {
                        Debug.LogError("unexpected error!");
                    }
                } else {
                    Debug.LogError("unexpected error!");
                }
            });
        }
        // Replays the pop-in animation every time the overlay is built.
        this.PopupAnimation(closeObj, 0.3f);
        Image imgClose = closeObj.GetComponent<Image>();
        if (null == imgClose) {
            imgClose = closeObj.AddComponent<Image>();
            imgClose.type = Image.Type.Simple;
        }

        Texture2D texture2DClose = new Texture2D(0, 0);
        if (currentShowGameIndex < listCloseImg.Count) {
            if (!texture2DClose.LoadImage(listCloseImg[currentShowGameIndex])) {
                Debug.LogError("load image error!");
                return false;
            }
            imgClose.sprite = Sprite.Create(texture2DClose, new Rect(0, 0, texture2DClose.width, texture2DClose.height), new Vector2(0.5f, 0.5f));

            RectTransform closeRT = closeObj.GetComponent<RectTransform>();
            if (null != closeRT) {
                // Anchors the button to the top-right corner, inset by closeOffset and sized to
                // the close image's pixel size.
                closeRT.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, closeOffset, texture2DClose.height);
                closeRT.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Right, closeOffset, texture2DClose.width);
            }
        } else {
            Debug.LogError("unexpected error!");
            return false;
        }

        //privacy
        if (null == privacyObj) {
            privacyObj = new GameObject();
            privacyObj.transform.SetParent(pushadObj.transform);
            privacyObj.transform.localPosition = Vector3.zero;
            privacyObj.name = "Privacy";
            privacyObj.transform.SetAsLastSibling();
            privacyObj.transform.localScale = Vector3.one;

            Button btn = privacyObj.AddComponent<Button>();
            btn.onClick.AddListener(() => {
                if (listShowIndex.Count > currentShowGameIndex) {
                    if (listGame.Count > listShowIndex[currentShowGameIndex]) {
                        Json.JsonProperty packageNameProp = null;
                        if (isPlatformIOS) {
                            packageNameProp = listGame[listShowIndex[currentShowGameIndex]]["packageNameIOS"];
                        } else {
                            packageNameProp = listGame[listShowIndex[currentShowGameIndex]]["packageName"];
                        }
                        Json.JsonProperty appIDProp = listGame[listShowIndex[currentShowGameIndex]]["iosAppID"];
                        if (null == packageNameProp || null == appIDProp) {
                            Debug.LogError("data error!");
                        } else {
                            if (null != gamePrivacy) {
                                gamePrivacy(packageNameProp.Value, appIDProp.Value);
                            }
                        }
                    } else {
                        Debug.LogError("unexpected error!");
                    }
                } else {
                    Debug.LogError("unexpected error!");
                }
            });

        }

        Image imgPrivacy = privacyObj.GetComponent<Image>();
        if (null == imgPrivacy) {
            imgPrivacy = privacyObj.AddComponent<Image>();
            imgPrivacy.type = Image.Type.Simple;
        }

        Texture2D texture2DPrivacy = new Texture2D(0, 0);
        if (currentShowGameIndex < listPrivacyImg.Count) {
            if (!texture2DPrivacy.LoadImage(listPrivacyImg[currentShowGameIndex])) {
                Debug.LogError("load image error!");
                return false;
            }
            imgPrivacy.sprite = Sprite.Create(texture2DPrivacy, new Rect(0, 0, texture2DPrivacy.width, texture2DPrivacy.height), new Vector2(0.5f, 0.5f));

            RectTransform privacyRT = privacyObj.GetComponent<RectTransform>();
            if (null != privacyRT) {
                // Anchors the button to the top-left corner, inset by privacyOffset and sized to
                // the privacy image's pixel size.
                privacyRT.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, privacyOffset, texture2DPrivacy.height);
                privacyRT.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, privacyOffset, texture2DPrivacy.width);
            }
        } else {
            Debug.LogError("unexpected error!");
            return false;
        }

        //play
        if (null == playObj) {
            playObj = new GameObject();
            playObj.transform.SetParent(pushadObj.transform);
            playObj.transform.localPosition = Vector3.zero;
            playObj.name = "Play";
            playObj.transform.SetAsLastSibling();
            playObj.transform.localScale = Vector3.one;

            Button btnPlay = playObj.AddComponent<Button>();
            btnPlay.onClick.AddListener(() => {

                if (listShowIndex.Count > currentShowGameIndex) {
                    if (listGame.Count > listShowIndex[currentShowGameIndex]) {
                        Json.JsonProperty packageNameProp = null;
                        if (isPlatformIOS) {
                            packageNameProp = listGame[listShowIndex[currentShowGameIndex]]["packageNameIOS"];
                        } else {
                            packageNameProp = listGame[listShowIndex[currentShowGameIndex]]["packageName"];
                        }
                        Json.JsonProperty appIDProp = listGame[listShowIndex[currentShowGameIndex]]["iosAppID"];
                        if (null == packageNameProp || null == appIDProp) {
                            Debug.LogError("data error!");
                        } else {
                            if (null != gameClick) {
                                gameClick(packageNameProp.Value, appIDProp.Value);
                            }
                        }
                    } else {
                        Debug.LogError("unexpected error!");
                    }
                } else {
                    Debug.LogError("unexpected error!");
                }

            });
        }
        // Hidden on every build; the main skeleton's Complete handler shows it again, so Play
        // appears only after the main animation.
        playObj.SetActive(false);
        Image imgPlay = playObj.GetComponent<Image>();
        if (null == imgPlay) {
            imgPlay = playObj.AddComponent<Image>();
            imgPlay.type = Image.Type.Simple;
        }

        Texture2D texture2DPlay = new Texture2D(0, 0);
        if (currentShowGameIndex < listPlayImg.Count) {
            if (!texture2DPlay.LoadImage(listPlayImg[currentShowGameIndex])) {
                Debug.LogError("load image error!");
                return false;
            }
            imgPlay.sprite = Sprite.Create(texture2DPlay, new Rect(0, 0, texture2DPlay.width, texture2DPlay.height), new Vector2(0.5f, 0.5f));

            RectTransform playRT = playObj.GetComponent<RectTransform>();
            if (null != playRT) {
                playRT.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, texture2DPlay.width);
                playRT.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, texture2DPlay.height);
            }
        } else {
            Debug.LogError("unexpected error!");
            return false;
        }

        if (null == playAnimObj) {
            playAnimObj = new GameObject();
            playAnimObj.transform.SetParent(pushadObj.transform);
            playAnimObj.transform.localPosition = Vector3.zero;
            playAnimObj.name = "PlayAnim";
            playAnimObj.transform.SetAsLastSibling();
            playAnimObj.transform.localScale = Vector3.one;
        }
        // Hidden on every build; its SkeletonGraphic is attached here but gets its skeleton data
        // only when the main animation completes.
        playAnimObj.SetActive(false);

        SkeletonGraphic skeletonPlayGraphic = playAnimObj.GetComponent<SkeletonGraphic>();
        if (null == skeletonPlayGraphic) {
            skeletonPlayGraphic = playAnimObj.AddComponent<SkeletonGraphic>();
        }

        return true;
    }

    /// <summary>
    /// Unpacks a zip stream into rootPath/&lt;folderName&gt;, creating the folder when needed, and
    /// returns false after any exception, for example a null stream, a corrupt archive or an entry
    /// that resolves outside the folder. An empty password means the archive is read without one.
    /// </summary>
    bool SaveZip(string folderName, System.IO.Stream stream, string password) {
        bool bRet = true;
        System.IO.FileStream fileWriter = null;
        ICSharpCode.SharpZipLib.Zip.ZipInputStream zipInput = null;
        ICSharpCode.SharpZipLib.Zip.ZipEntry entry = null;
        string fileName = "";
        folderName = rootPath + "/" + folderName;
        try {
            if (!System.IO.Directory.Exists(folderName)) {
                System.IO.Directory.CreateDirectory(folderName);
            }
            zipInput = new ICSharpCode.SharpZipLib.Zip.ZipInputStream(stream);
            if (!string.IsNullOrEmpty(password)) {
                zipInput.Password = password;
            }

            while ((entry = zipInput.GetNextEntry()) != null) {
                if (!string.IsNullOrEmpty(entry.Name)) {
                    // Backslashes are turned into forward slashes so directory entries are
                    // recognised by their trailing "/".
                    fileName = System.IO.Path.Combine(folderName, entry.Name);
                    fileName = fileName.Replace('\\', '/');
                    // Rejects entries that resolve outside the target folder; example: an entry
                    // named "../config.json" resolves to rootPath/config.json, which does not
                    // start with the folder path plus a separator, so the whole archive fails.
                    if (!System.IO.Path.GetFullPath(fileName).StartsWith(System.IO.Path.GetFullPath(folderName) + System.IO.Path.DirectorySeparatorChar)) {
                        throw new System.IO.IOException("entry outside the folder: " + entry.Name);
                    }

                    if (fileName.EndsWith("/")) {
                        System.IO.Directory.CreateDirectory(fileName);
                        continue;
                    }

                    // Copies each file in 2048-byte chunks and closes it before the next entry;
                    // the finally block closes the last writer again when an exception interrupts
                    // a copy.
                    fileWriter = System.IO.File.Create(fileName);
                    int size = 2048;
                    byte[] data = new byte[size];
                    while (true) {
                        size = zipInput.Read(data, 0, data.Length);
                        if (size > 0) {
                            fileWriter.Write(data, 0, size);
                        } else {
                            break;
                        }
                    }
                    if (null != fileWriter) {
                        fileWriter.Close();
                        fileWriter.Dispose();
                    }
                }
            }
        }
        catch (System.Exception ex) {
            if (logLevel == LogLevel.LogLevel_Debug) {
                Debug.Log("exception folder name " + folderName + " filename " + fileName);
                Debug.Log(ex.ToString());
            }
            bRet = false;
        }
        finally {
            if (null != fileWriter) {
                fileWriter.Close();
                fileWriter.Dispose();
            }
            if (null != zipInput) {
                zipInput.Close();
                zipInput.Dispose();
            }
            if (null != entry) {
                entry = null;
            }
            System.GC.Collect();
            System.GC.Collect(1);
        }

        return bRet;
    }

    /// <summary>
    /// gameIndex is a tile's position in listShowIndex; the layout values of that entry are loaded
    /// first, and the entry becomes the featured one only if all three are present. The overlay and
    /// the window widget are then rebuilt for it.
    /// </summary>
    void OnClickGameSmall(int gameIndex) {
        try {
            if (listShowIndex.Count > gameIndex) {
                int listGameIndex = listShowIndex[gameIndex];
                if (listGame.Count > listGameIndex) {
                    Json.JsonProperty smallWHProp = listGame[listGameIndex]["smallWH"];
                    Json.JsonProperty widthOffsetProp = listGame[listGameIndex]["widthOffset"];
                    Json.JsonProperty bottomOffsetProp = listGame[listGameIndex]["bottomOffset"];
                    if (null == smallWHProp || null == widthOffsetProp || null == bottomOffsetProp) {
                        Debug.LogError("unexpected error!");
                        return;
                    }
                    smallWH = (float)smallWHProp.Number;
                    widthOffset = (float)widthOffsetProp.Number;
                    bottomOffset = (float)bottomOffsetProp.Number;
                } else {
                    Debug.LogError("unexpected error!");
                    return;
                }
            } else {
                Debug.LogError("unexpected error!");
                return;
            }

            //set current show game
            currentShowGameIndex = gameIndex;
            CreatePushAdGameObject();
            RefreshWindowGame();
        }
        catch (Exception ex) {
            if (LogLevel.LogLevel_Debug == logLevel) {
                Debug.Log(ex.ToString());
            }
        }
    }

    /// <summary>
    /// Shrinks the object to zero, disables its Button, and scales it to 1.1 times its current
    /// scale over scaleTime; iTween then sends "oncompleteScaleMax" with the original scale to the
    /// object, which carries a PopupAnimation component added here. Example: closeObj at scale one
    /// grows from 0 to 1.1 over 0.3 seconds.
    /// </summary>
    void PopupAnimation(GameObject obj, float scaleTime) {
        if (null == obj.GetComponent<PopupAnimation>()) {
            obj.AddComponent<PopupAnimation>();
        }
        Vector3 scaleOrg = obj.transform.localScale;
        obj.transform.localScale = Vector3.zero;

        Button btn = obj.GetComponent<Button>();
        if (null != btn) {
            btn.enabled = false;
        }

        iTween.ScaleTo(obj, iTween.Hash(
            "scale", 1.1f * scaleOrg,
            "time", scaleTime,
            "easetype", iTween.EaseType.linear,
            "oncomplete", "oncompleteScaleMax",
            "oncompleteparams", scaleOrg
        ));
    }

    /// <summary>
    /// True only between the end of LoadGameFiles and the next reload started by HideAndRefresh or
    /// the next run of GenRandShow.
    /// </summary>
    public bool IsCanShow() {
        return isCanShow;
    }

    /// <summary>
    /// Builds the overlay on the first show or after HideAndRefresh and otherwise reactivates the
    /// existing objects unchanged; it does nothing unless Init ran, the config enabled full screen
    /// and loading finished.
    /// </summary>
    public void Show() {
        try {
            if (null == pushadObj) {
                Debug.LogError("please init first!");
                return;
            }
            if (!openFullScreen) {
                Debug.LogError("close config show!");
                return;
            }
            if (!IsCanShow()) {
                Debug.LogError("not ready to show!");
                return;
            }
            if (null == spineObj || isRefresh) {
                isRefresh = false;
                if (!CreatePushAdGameObject()) {
                    Debug.LogError("create game object error!");
                    return;
                }
            }
            pushadObj.SetActive(true);
        }
        catch (Exception ex) {
            if (LogLevel.LogLevel_Debug == logLevel) {
                Debug.Log(ex.ToString());
            }
        }
    }

    //get current name
    public string GetCurrentGameName() {
        // Returns an empty string when the featured position or its listGame index is out of
        // range, or the entry has no name.
        if (listShowIndex.Count > currentShowGameIndex) {
            if (listGame.Count > listShowIndex[currentShowGameIndex]) {
                Json.JsonProperty nameProp = listGame[listShowIndex[currentShowGameIndex]]["name"];
                if (null == nameProp) {
                    Debug.LogError("data error!");
                    return "";
                }
                return nameProp.Value;
            } else {
                Debug.LogError("unexpected error!");
                return "";
            }
        } else {
            Debug.LogError("unexpected error!");
            return "";
        }
    }

    //get current video name
    string GetCurrentGameVideoName() {
        // Returns an empty string, after logging an error, for entries without "nameVideo", which
        // sends GetWindowGame to the skeleton widget.
        if (listShowIndex.Count > currentShowGameIndex) {
            if (listGame.Count > listShowIndex[currentShowGameIndex]) {
                Json.JsonProperty nameProp = listGame[listShowIndex[currentShowGameIndex]]["nameVideo"];
                if (null == nameProp) {
                    Debug.LogError("data error!");
                    return "";
                }
                return nameProp.Value;
            } else {
                Debug.LogError("unexpected error!");
                return "";
            }
        } else {
            Debug.LogError("unexpected error!");
            return "";
        }
    }

    /// <summary>
    /// Returns a single looping, muted video widget playing rootPath/&lt;name&gt; through a file
    /// URL. It is created and sized from smallWH once; later calls only change its URL. The
    /// RectTransform cast works because adding RawImage gives the object a RectTransform.
    /// </summary>
    GameObject GetVideoObj(string name) {
        string url = "file://" + rootPath + "/" + name;
        if (null == videoObj) {
            videoObj = new GameObject("windowEx");
            videoObj.transform.localScale = Vector3.one;
            videoObj.transform.localPosition = Vector3.zero;
            Image imgTmp = videoObj.GetComponent<Image>();
            if (null != imgTmp) {
                UnityEngine.Object.Destroy(imgTmp);
            }

            RawImage imgVideo = videoObj.AddComponent<RawImage>();
            UnityEngine.Video.VideoPlayer videoComp = videoObj.AddComponent<UnityEngine.Video.VideoPlayer>();
            RectTransform rt = (RectTransform)videoObj.transform;

            rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, smallWH);
            rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, smallWH);

            // The render texture size truncates smallWH to whole pixels; example: 200.5 gives
            // 200x200.
            RenderTexture renTex = RenderTexture.GetTemporary((int)smallWH, (int)smallWH);
            imgVideo.texture = renTex;

            videoComp.source = UnityEngine.Video.VideoSource.Url;
            videoComp.url = url;
            videoComp.playOnAwake = true;
            videoComp.waitForFirstFrame = true;
            videoComp.playbackSpeed = 1;
            videoComp.renderMode = UnityEngine.Video.VideoRenderMode.RenderTexture;
            videoComp.targetTexture = renTex;

            videoComp.aspectRatio = UnityEngine.Video.VideoAspectRatio.FitInside;
            videoComp.audioOutputMode = UnityEngine.Video.VideoAudioOutputMode.None;
            videoComp.isLooping = true;


            Button btn = videoObj.AddComponent<Button>();
            ColorBlock colorBlock = btn.colors;
            colorBlock.pressedColor = colorBlock.normalColor;
            btn.colors = colorBlock;
            btn.onClick.AddListener(() => {
                if (listShowIndex.Count > currentShowGameIndex) {
                    if (listGame.Count > listShowIndex[currentShowGameIndex]) {
                        Json.JsonProperty packageNameProp = null;
                        if (isPlatformIOS) {
                            packageNameProp = listGame[listShowIndex[currentShowGameIndex]]["packageNameIOS"];
                        } else {
                            packageNameProp = listGame[listShowIndex[currentShowGameIndex]]["packageName"];
                        }
                        Json.JsonProperty appIDProp = listGame[listShowIndex[currentShowGameIndex]]["iosAppID"];
                        if (null == packageNameProp || null == appIDProp) {
                            Debug.LogError("data error!");
                        } else {
                            if (null != windowGameClick) {
                                windowGameClick(packageNameProp.Value, appIDProp.Value);
                            }
                        }
                    } else {
                        Debug.LogError("unexpected error!");
                    }
                } else {
                    Debug.LogError("unexpected error!");
                }
            });

        }
        UnityEngine.Video.VideoPlayer videoPlayer = videoObj.GetComponent<UnityEngine.Video.VideoPlayer>();
        videoPlayer.url = url;
        return videoObj;
    }

    /// <summary>
    /// Only deactivates the overlay; the next Show reactivates the same objects without rebuilding.
    /// </summary>
    public void Hide() {
        if (null == pushadObj) {
            Debug.LogError("please init first!");
            return;
        }
        pushadObj.SetActive(false);
    }

    /// <summary>
    /// Refuses while a load is in progress so two reloads never overlap. Otherwise it hides the
    /// overlay, marks both the overlay and the window widget for rebuild, resets the featured
    /// position to 0 and reruns selection and loading on a new thread. GenRandShow may then set a
    /// new featured position from the loop-show file.
    /// </summary>
    public void HideAndRefresh() {
        if (null == pushadObj) {
            Debug.LogError("please init first!");
            return;
        }

        if (!isCanShow) {
            Debug.LogError("loading...please wait!");
            return;
        }
        //show index 0
        pushadObj.SetActive(false);
        isRefresh = true;
        isRefreshWindow = true;
        isCanShow = false;
        currentShowGameIndex = 0;

        System.Threading.Thread thread = new System.Threading.Thread(this.ThreadRefreshReadFile);
        thread.Start();
    }

    /// <summary>
    /// Returns a widget that the caller must parent itself, since neither the video nor the window
    /// object is placed under the overlay canvas.
    /// </summary>
    public UnityEngine.GameObject GetWindowGame() {
        if (null == pushadObj) {
            Debug.LogError("please init first!");
            return null;
        }

        if (!openSmall) {
            Debug.LogError("close config show!");
            return null;
        }

        string strVideoName = GetCurrentGameVideoName();
        string strGameName = GetCurrentGameName();
        // The video path is checked before readiness, so a video widget can be returned from the
        // previous selection while a reload is still running.
        if (strGameName.Length > 0 && strVideoName.Length > 0) {
            return GetVideoObj(strGameName + "/" + strVideoName);
        }
        if (!IsCanShow()) {
            Debug.LogError("not ready to show!");
            return null;
        }
        // Returns the cached widget unless HideAndRefresh marked it for rebuild.
        if (null != windowObj && !isRefreshWindow) {
            return windowObj;
        }
        isRefreshWindow = false;
        RefreshWindowGame();

        return windowObj;
    }

    //force click game
    public void ForceClickGame() {
        if (listShowIndex.Count > currentShowGameIndex) {
            if (listGame.Count > listShowIndex[currentShowGameIndex]) {
                Json.JsonProperty packageNameProp = null;
                if (isPlatformIOS) {
                    packageNameProp = listGame[listShowIndex[currentShowGameIndex]]["packageNameIOS"];
                } else {
                    packageNameProp = listGame[listShowIndex[currentShowGameIndex]]["packageName"];
                }
                Json.JsonProperty appIDProp = listGame[listShowIndex[currentShowGameIndex]]["iosAppID"];
                if (null == packageNameProp || null == appIDProp) {
                    Debug.LogError("data error!");
                } else {
                    if (null != gameClick) {
                        gameClick(packageNameProp.Value, appIDProp.Value);
                    }
                }
            } else {
                Debug.LogError("unexpected error!");
            }
        } else {
            Debug.LogError("unexpected error!");
        }
    }

    /// <summary>
    /// Points the window widget at the small skeleton and small background of the featured entry,
    /// creating the widget, its Button and its Background child on first use. The enumerator stops
    /// at position currentShowGameIndex, and curChildIndex stays -1 only when dicJsonSmall is
    /// empty.
    /// </summary>
    void RefreshWindowGame() {
        //init normal
        var itorSmall = dicJsonSmall.GetEnumerator();

        int curChildIndex = -1;
        while (itorSmall.MoveNext()) {
            curChildIndex++;
            if (curChildIndex == currentShowGameIndex) {
                break;
            }
        }
        if (curChildIndex < 0) {
            Debug.LogError("data error");
            return;
        }

        if (!dicAtlasSmall.TryGetValue(itorSmall.Current.Key, out string atlasContent)) {
            Debug.LogError("unexpected error!" + itorSmall.Current.Key);
            return;
        }
        if (!dicTextureSmall.TryGetValue(itorSmall.Current.Key, out byte[] byteTexture)) {
            Debug.LogError("unexpected error!" + itorSmall.Current.Key);
            return;
        }
        Texture2D texture = new Texture2D(0, 0);
        if (!texture.LoadImage(byteTexture)) {
            Debug.LogError("load image error" + itorSmall.Current.Key);
            return;
        }
        texture.name = itorSmall.Current.Key;
        if (null == windowObj) {
            windowObj = new GameObject("window");
            windowObj.transform.localScale = Vector3.one;
            windowObj.transform.localPosition = Vector3.zero;
            SkeletonGraphic skeletonGraphic = windowObj.AddComponent<SkeletonGraphic>();
            // Adding SkeletonGraphic, a UI graphic, is what gives windowObj the RectTransform this
            // cast relies on.
            RectTransform rt = (RectTransform)windowObj.transform;

            rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, smallWH);
            rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, smallWH);

            AtlasAsset atlas = AtlasAsset.CreateRuntimeInstance(atlasContent, texture, Resources.Load<Shader>("PushAd"), true);
            SkeletonDataAsset dataAsset = SkeletonDataAsset.CreateRuntimeInstance(itorSmall.Current.Value, atlas, true, 0.01f);

            skeletonGraphic.skeletonDataAsset = dataAsset;
            skeletonGraphic.material = dataAsset.atlasAssets[0].materials[0];
            skeletonGraphic.Initialize(true);

            //anim
            skeletonGraphic.AnimationState.SetAnimation(0, animationName, true);
            skeletonGraphic.Update(0);

            Button btn = windowObj.AddComponent<Button>();
            // Registered once at creation; it reads currentShowGameIndex at click time and reports
            // through windowGameClick.
            btn.onClick.AddListener(() => {
                if (listShowIndex.Count > currentShowGameIndex) {
                    if (listGame.Count > listShowIndex[currentShowGameIndex]) {
                        Json.JsonProperty packageNameProp = null;
                        if (isPlatformIOS) {
                            packageNameProp = listGame[listShowIndex[currentShowGameIndex]]["packageNameIOS"];
                        } else {
                            packageNameProp = listGame[listShowIndex[currentShowGameIndex]]["packageName"];
                        }
                        Json.JsonProperty appIDProp = listGame[listShowIndex[currentShowGameIndex]]["iosAppID"];
                        if (null == packageNameProp || null == appIDProp) {
                            Debug.LogError("data error!");
                        } else {
                            if (null != windowGameClick) {
                                windowGameClick(packageNameProp.Value, appIDProp.Value);
                            }
                        }
                    } else {
                        Debug.LogError("unexpected error!");
                    }
                } else {
                    Debug.LogError("unexpected error!");
                }
            });

            GameObject bgObjTmp = new GameObject();
            bgObjTmp.transform.SetParent(windowObj.transform);
            bgObjTmp.transform.localPosition = Vector3.zero;
            bgObjTmp.name = "Background";
            bgObjTmp.transform.localScale = Vector3.one;

            Image imgBgTmp = bgObjTmp.AddComponent<Image>();
            imgBgTmp.type = Image.Type.Simple;
            Texture2D bgTexture = new Texture2D(0, 0);
            if (currentShowGameIndex < listSmallBgImg.Count) {
                if (!bgTexture.LoadImage(listSmallBgImg[currentShowGameIndex])) {
                    Debug.LogError("load image error!");
                    return;
                }
                imgBgTmp.sprite = Sprite.Create(bgTexture, new Rect(0, 0, bgTexture.width, bgTexture.height), new Vector2(0.5f, 0.5f));

                RectTransform bgRT = bgObjTmp.GetComponent<RectTransform>();
                if (null != bgRT) {
                    bgRT.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, bgTexture.width);
                    bgRT.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, bgTexture.height);
                }
            } else {
                Debug.LogError("unexpected error!");
                return;
            }
        } else {
            // Later calls reuse the object and rebuild only its skeleton data, size and background
            // sprite.
            SkeletonGraphic skeletonGraphic = windowObj.GetComponent<SkeletonGraphic>();
            if (null == skeletonGraphic) {
                skeletonGraphic = windowObj.AddComponent<SkeletonGraphic>();
            }

            RectTransform rt = (RectTransform)windowObj.transform;
            rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, smallWH);
            rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, smallWH);

            AtlasAsset atlas = AtlasAsset.CreateRuntimeInstance(atlasContent, texture, Resources.Load<Shader>("PushAd"), true);
            SkeletonDataAsset dataAsset = SkeletonDataAsset.CreateRuntimeInstance(itorSmall.Current.Value, atlas, true, 0.01f);

            skeletonGraphic.skeletonDataAsset = dataAsset;
            skeletonGraphic.material = dataAsset.atlasAssets[0].materials[0];
            skeletonGraphic.Initialize(true);

            skeletonGraphic.AnimationState.SetAnimation(0, animationName, true);
            skeletonGraphic.Update(0);

            Transform transBg = windowObj.transform.Find("Background");
            if (null != transBg) {
                Image imgBgTmp = transBg.GetComponent<Image>();
                if (null != imgBgTmp) {
                    Texture2D bgTexture = new Texture2D(0, 0);
                    if (currentShowGameIndex < listSmallBgImg.Count) {
                        if (!bgTexture.LoadImage(listSmallBgImg[currentShowGameIndex])) {
                            Debug.LogError("load image error!");
                            return;
                        }
                        imgBgTmp.sprite = Sprite.Create(bgTexture, new Rect(0, 0, bgTexture.width, bgTexture.height), new Vector2(0.5f, 0.5f));

                        RectTransform bgRT = transBg.gameObject.GetComponent<RectTransform>();
                        if (null != bgRT) {
                            bgRT.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, bgTexture.width);
                            bgRT.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, bgTexture.height);
                        }
                    } else {
                        Debug.LogError("unexpected error!");
                        return;
                    }
                }
            }
        }
    }
}

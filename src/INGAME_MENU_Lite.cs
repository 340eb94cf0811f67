/*
 * Draws an in-game pause button and menu window with Unity's immediate-mode GUI, and pauses or
 * resumes play by changing Time.timeScale. In "mult" mode it mirrors pause, rematch and quit to
 * the other peer through networkView RPCs. Each frame OnGUI shows the button; a press, or
 * menu_active already being set, hides the button and opens a window that gam or gamMult fills,
 * depending on rejim. Pause is tracked by three flags, one set by the remote peer and two by local
 * causes. Quit runs repeatedly until the fade is far enough along to load the main menu.
 * menu_active is copied to INGAME_MENU.menu_active after most changes.
 */
using UnityEngine;

public class INGAME_MENU_Lite : MonoBehaviour {
    Rect rect;
    public GUISkin skin;
    public GUIStyle style, button;
    /// <summary>
    /// Static, so other scripts can open or close this menu by setting it.
    /// </summary>
    public static bool menu_active = false;
    /// <summary>
    /// True while the pause button is shown; it is set false once the window opens and set true
    /// again on resume.
    /// </summary>
    bool menu = true;
    Rect menuWindow, resume, mainmenu, exit, log;
    public GUIStyle MultLOG;
    string LOGMessage;
    bool quit = false;
    Rect quitRect;
    /// <summary>
    /// Set by the other peer's PAUSE RPC or by a disconnect.
    /// </summary>
    private bool PauseStatus = false;
    /// <summary>
    /// Set when this player pressed pause in "mult" mode.
    /// </summary>
    private bool myPause = false;
    /// <summary>
    /// Mirrors OnApplicationPause.
    /// </summary>
    private bool myPause2 = false;

    // Use this for initialization
    void Start() {
        // The square pause button is width/20 on a side and centred horizontally; at 1920 wide it
        // is 96 pixels, placed at x = 912.
        rect = new Rect(Screen.width / 2 - Screen.width / 20 / 2,
        Screen.height / 7, Screen.width / 20, Screen.width / 20);
        menuWindow = new Rect(
        Screen.width / 2 - Screen.width / 4f / 2f,
        Screen.height / 5f,
        Screen.width / 4f, Screen.height / 2f
        );
        // The x is relative to the window, because the button is drawn inside GUI.Window: width/4
        // - (3·width/8)/2 = width/16. At 1920 that gives x = 120 and a width of about 274 inside a
        // 480-wide window.
        resume = new Rect(
        Screen.width / 4f - (Screen.width / 4f + Screen.width / 8f) / 2f,
        Screen.height / 10f,
        Screen.width / 7f, Screen.height / 10f);

        // Placed one button height below resume.
        exit = new Rect(
        Screen.width / 4f - (Screen.width / 4f + Screen.width / 8f) / 2f,
        Screen.height / 10f + Screen.height / 10f,
        Screen.width / 7f, Screen.height / 10f);
        button.fontSize = Screen.width / 35;

        skin.button.fontSize = Screen.width / 60;
        skin.label.fontSize = Screen.width / 58;

        log = new Rect(Screen.width - Screen.width / 3, 0,
         Screen.width / 3, Screen.height / 3);
        // Centred horizontally inside the width/3-wide log window.
        quitRect = new Rect(Screen.width / 3 / 2 -
          Screen.width / 10f / 2f, Screen.height / 4, Screen.width / 10f,
          Screen.height / 14f);
    }
    [RPC]
    void PAUSE(bool paus) {
        PauseStatus = paus;
        if (paus) {
            LOGMessage = language.WaitOtherPlayer;
            menu_active = true;
            INGAME_MENU.menu_active = menu_active;
            quit = false;
        }
        else if (myPause == false && myPause2 == false) {
            Time.fixedDeltaTime = 0.025f;
            menu_active = false;
            INGAME_MENU.menu_active = menu_active;
            menu = true;
            Time.timeScale = 1;
        }
    }

    void OnGUI() {
        // The log window is shown while the remote pause is active, and it also forces the menu to
        // stay open.
        if (PauseStatus && Viborpers_Lite.rejim == "mult" && DisplayEF.Loading) {
            log = GUI.Window(1, log, LOG, string.Empty, MultLOG);
            menu_active = true;
            INGAME_MENU.menu_active = menu_active;
        }
        if (cutscenes.poryadok > 3) {
            GUI.skin = skin;
            // The button is offered only while DisplayEF.Zatemnenie() is below 0.3.
            if (menu && DisplayEF.Zatemnenie() < 0.3f) {
                bool pressed = GUI.Button(rect, string.Empty, style);
                // A menu_active set from elsewhere opens the window just as a press does.
                if (pressed || menu_active) {
                    menu = false;
                    // The else pairs with the inner if: timeScale drops to 0.001 only when
                    // DisplayEF.Loading is true, otherwise only fixedDeltaTime is set.
                    if (DisplayEF.Zatemnenie() < 0.35f)
                        if (DisplayEF.Loading) {
                            Time.timeScale = 0.001f;
                            Time.fixedDeltaTime = 0.025f;
                        }
                        else
                            Time.fixedDeltaTime = 0.025f;
                    // An ad is shown only when menu_active was already true, not on a fresh press.
                    if (menu_active) {
                        UnityAds.Self.Show();
                    }
                    menu_active = true;
                    INGAME_MENU.menu_active = menu_active;
                }
                // Only a local press broadcasts the pause; buffered so the other peer receives it.
                if (pressed && Viborpers_Lite.rejim == "mult") {
                    networkView.RPC("PAUSE", RPCMode.OthersBuffered, true);
                    myPause = true;
                }
            }
            if (menu_active) {
                if (Viborpers_Lite.rejim == "mult") {
                    menuWindow = GUI.Window(0, menuWindow, gamMult, language.gamemenu);
                }
                else if (Viborpers_Lite.rejim != "surv")
                    menuWindow = GUI.Window(0, menuWindow, gam, language.gamemenu);
                else
                    menuWindow = GUI.Window(0, menuWindow, gam, language.score + Survive.SurvCount);
            }
        }
        // A negative poryadok shows the waiting log with a quit button.
        if (cutscenes.poryadok < 0) {
            GUI.skin = skin;
            LOGMessage = language.WaitOtherPlayer;
            quit = true;
            log = GUI.Window(1, log, LOG, string.Empty, MultLOG);
        }
        // F4 sets poryadok to 15 and zeroes the hp of player2's Animator.
        if (Input.GetKeyDown(KeyCode.F4)) {
            cutscenes.poryadok = 15;
            GameObject.Find("player2").GetComponent<Animator>().SetFloat("hp", 0);
        }
    }

    void LOG(int windowID) {
        GUI.skin = skin;
        GUI.Label(new Rect(Screen.width / 20, Screen.height / 20, Screen.width / 5, Screen.height / 3), LOGMessage);
        // The quit button appears only when quit is set, which PAUSE(true) clears.
        if (quit)
            if (GUI.Button(quitRect, language.quit))
                InvokeRepeating("Quit", 0, 0.03f);
    }

    /// <summary>
    /// Each repeated call asks for the fade. timeScale returns to 1 once the fade passes 0.35, and
    /// at 0.5 the state is reset and the main menu loads.
    /// </summary>
    void Quit() {
        Time.fixedDeltaTime = 0.025f;
        DisplayEF.Zatemnenie(0.7f, true, false);
        if (DisplayEF.Zatemnenie() > 0.35)
            Time.timeScale = 1;

        if (DisplayEF.Zatemnenie() > 0.5) {
            menu_active = false;
            Timer.Restart();
            gamemanage.Lock = false;
            Time.timeScale = 1;
            Application.LoadLevel("mainmenu2_Lite");
            Time.fixedDeltaTime = 0.025f;
        }
    }

    [RPC]
    void quitToMain() {
        // With timeScale 1 the interval is about 0.067 s.
        InvokeRepeating ("Quit", 0, Time.timeScale / 15);
        menu_active = false;
		INGAME_MENU.menu_active = menu_active;
    }

    void gamMult(int windowID) {
        // While poryadok is under 10000 the match runs and resume is offered; otherwise it has
        // ended.
        if (cutscenes.poryadok < 10000) {
            // Only the peer that paused can resume, and resuming also unpauses the other side.
            if (myPause && GUI.Button(resume, language.resume, button)) {
                menu_active = false;
             INGAME_MENU.menu_active = menu_active;
                menu = true;
                Time.timeScale = 1;
                PauseStatus = false;
                networkView.RPC("PAUSE", RPCMode.OthersBuffered, false);
                myPause = false;
            }
        }
        else {
            // A player whose win is not 1 may request a rematch; the others see a waiting message.
            if (gamemanage.win != 1) {
                if (GUI.Button(resume, language.rematch, button)) {
                    // AllBuffered runs Rematch on both peers, including this one.
                    networkView.RPC("Rematch", RPCMode.AllBuffered);
                }
            }
            else {
                LOGMessage = language.WaitOtherPlayerSolution;
                log = GUI.Window(1, log, LOG, string.Empty, MultLOG);
            }
        }
        if (GUI.Button(exit, language.quit, button)) {
            InvokeRepeating("Quit", 0, Time.timeScale / 15);
            networkView.RPC("quitToMain", RPCMode.OthersBuffered);
        }
    }

    [RPC]
    void Rematch() {
        menu_active = false;
		INGAME_MENU.menu_active = menu_active;
        cutscenes.poryadok = 0;
        playersclam.clamp = true;
        gamemanage.Lock = false;
        Timer.time = 180;
        Timer.start = false;
        CCamera.Reset = false;
        menu = true;
        Time.timeScale = 1;
        Application.LoadLevel(Application.loadedLevel);
    }

    void gam(int windowID) {
        if (cutscenes.poryadok < 10000) {
            if (GUI.Button(resume, language.resume, button)) {
                menu_active = false;
                INGAME_MENU.menu_active = menu_active;
				menu = true;
                Time.timeScale = 1;
            }
        }
        else {
            // Outside an arcade win the button restarts the level.
            if (Viborpers_Lite.rejim != "arcad" || gamemanage.win != 1) {
                if (GUI.Button(resume, language.rematch, button)) {
                    menu_active = false;
						INGAME_MENU.menu_active = menu_active;
                    cutscenes.poryadok = 0;
					playersclam.clamp = true;
                    gamemanage.Lock = false;
                    Timer.time = 180;
                    Timer.start = false;
                    CCamera.Reset = false;
					menu = true;
                    Time.timeScale = 1;
                    Application.LoadLevel(Application.loadedLevel);
                }
            }            
            // After an arcade win the button advances ArcadeManager.poryadok instead, without
            // loading a level here.
            if (Viborpers_Lite.rejim == "arcad" && gamemanage.win == 1) {
                if (GUI.Button(resume, language.next, button)) {
                    menu_active = false;
                    INGAME_MENU.menu_active = menu_active;
                    cutscenes.poryadok = 0;
                    playersclam.clamp = true;
                    gamemanage.Lock = false;
                    Timer.time = 180;
                    Timer.start = false;
                    CCamera.Reset = false;
                    menu = true;
                    Time.timeScale = 1;
                    ArcadeManager.poryadok++;
                    ArcadeManager.GooFromMenu = true;
                }
            }
        }
        if (GUI.Button(exit, language.quit, button)) {
            InvokeRepeating("Quit", 0, Time.timeScale / 15);
            // Quitting after an arcade win still advances the arcade position.
            if (Viborpers_Lite.rejim == "arcad" && gamemanage.win == 1)
                ArcadeManager.poryadok++;
        }
    }
    /// <summary>
    /// A disconnect reuses PauseStatus, so OnGUI shows the connection message in the log window.
    /// </summary>
    void OnPlayerDisconnected(NetworkPlayer Nplayer) {
        PauseStatus = true;
        LOGMessage = language.OnConnectionTrubble;
    }
    void OnDisconnectedFromServer(NetworkDisconnection Ndisconnection) {
        PauseStatus = true;
        LOGMessage = language.OnConnectionTrubble;
    }
    /// <summary>
    /// Application pause is forwarded to the peer so its play stops too.
    /// </summary>
    private void OnApplicationPause(bool pauseStatus2) {
        if (Viborpers_Lite.rejim == "mult")
            networkView.RPC("PAUSE", RPCMode.OthersBuffered, pauseStatus2);
        myPause2 = pauseStatus2;
    }
}

/*
 * Draws the in-game pause and result menu with IMGUI and, in the "mult" mode, keeps pause, rematch
 * and quit in step with the other player through networkView RPCs. The static menu_active decides
 * whether the menu window is drawn, menu gates the pause button, and myPause and myPause2 block a
 * remote PAUSE(false) from resuming a pause made here. cutscenes.poryadok below 10000 offers
 * resume, from 10000 up it offers rematch or next, and below 0 it shows the waiting log with a
 * quit button. Quitting repeats Quit so the fade advances step by step before the main menu loads.
 */
using UnityEngine;

public class INGAME_MENU : MonoBehaviour {

	bool menu = true;
	
	Rect rect;

    public GUISkin skin;
    public GUIStyle style;
    public GUIStyle button;

    public static bool menu_active;

    Rect menuWindow;
    Rect resume;
    Rect mainmenu;
    Rect exit;

    Rect log;
    public GUIStyle MultLOG;
    string LOGMessage;

    bool quit;
    Rect quitRect;

    bool PauseStatus;

    bool myPause;
    bool myPause2;
	
	// Use this for initialization
	void Start ()
    {
        rect = new Rect(Screen.width/2-(Screen.width/20)/2, Screen.height/7, Screen.width/20, Screen.width/20);
        menuWindow = new Rect(Screen.width/2-(Screen.width/4f)/2f, Screen.height/5f, Screen.width/4f, Screen.height/2f);
        // X works out to W/4 - 3W/16 = W/16 inside the window; with a width of 1600 that is 400 -
        // 300 = 100.
        resume = new Rect(Screen.width/4f - ((Screen.width/4f) + (Screen.width/8f)) / 2, Screen.height/10f, Screen.width/7f, Screen.height/10f);
        exit = new Rect(Screen.width/4f - ((Screen.width/4f) + (Screen.width/8f)) / 2, Screen.height/10f + Screen.height/10f, Screen.width/7f, Screen.height/10f);
        button.fontSize = Screen.width/35;
        skin.button.fontSize = Screen.width/60;
        skin.label.fontSize = Screen.width/58;

        log = new Rect(Screen.width - Screen.width/3, 0, Screen.width/3, Screen.height/3);
        quitRect = new Rect(Screen.width/3/2 - (Screen.width/10f)/2f, Screen.height/4 , Screen.width/10f, Screen.height/14f);
	}

    [RPC]
    void PAUSE(bool paus)
    {
        // A remote pause shows the wait message and the menu and hides quit. A remote unpause
        // resumes only if this side has not paused by button or by app pause.
        PauseStatus = paus;
        if (paus)
        {
            LOGMessage = language.WaitOtherPlayer;
            menu_active = true;
            quit = false;
        }
        else if (!myPause && !myPause2)
        {
            Time.fixedDeltaTime = 0.025f;
            menu_active = false;
            menu = true;
            Time.timeScale = 1f;
        }
    }
	
	// Update is called once per frame
	void Update () 
	{
	}

    void OnGUI()
    {
        // The log appears only while the overlay alpha is 0.1 or less, since Loading tracks that.
        if (PauseStatus && Viborpers.rejim == "mult" && DisplayEF.Loading)
        {
            log = GUI.Window(1, log, LOG, string.Empty, MultLOG);
            menu_active = true;
        }

        if(cutscenes.poryadok>3)
        {
         GUI.skin = skin;
        // The pause button is only offered after the intro order passes 3 and while the overlay is
        // mostly clear.
        if(menu && DisplayEF.Zatemnenie() < 0.3f)
        {
            bool pressed = GUI.Button(rect, string.Empty, style);
            // menu_active set elsewhere, such as by a remote PAUSE, also enters here, so the pause
            // takes hold without a press.
            if(pressed || menu_active)
            {
                menu = false;
                if (DisplayEF.Zatemnenie() < 0.35f)
                {
                    if (DisplayEF.Loading)
                    {
                        // A timeScale of 0.001 all but freezes play while leaving it nonzero.
                        Time.timeScale = 0.001f;
                        Time.fixedDeltaTime = 0.025f;
                    }
                    else Time.fixedDeltaTime = 0.025f;
                }
                menu_active = true;
            }

            // Only a local press sends PAUSE and sets myPause, so only this side later gets the
            // resume button in gamMult.
            if(pressed && Viborpers.rejim == "mult")
            {
                networkView.RPC("PAUSE", RPCMode.OthersBuffered, true);
                myPause = true;
            }
        }
            if (Viborpers.rejim == "mult")
            {
                if (menu_active)
                    menuWindow = GUI.Window(0, menuWindow, gamMult, language.gamemenu);
            }
            else if (Viborpers.rejim != "surv")
            {
                if (menu_active)
                    menuWindow = GUI.Window(0, menuWindow, gam, language.gamemenu);
            }else
            if(menu_active)
             menuWindow = GUI.Window(0, menuWindow, gam, language.score+Survive.SurvCount);

        }

        // A negative order shows the waiting log with quit enabled.
        if (cutscenes.poryadok < 0)
        {
            GUI.skin = skin;
            LOGMessage = language.WaitOtherPlayer;
            quit = true;
            log = GUI.Window(1, log, LOG, string.Empty, MultLOG);
        }

        // F4 jumps the order to 15 and sets player2's animator "hp" to 0.
        if(Input.GetKeyDown(KeyCode.F4))
        {
        cutscenes.poryadok = 15;
        GameObject.Find("player2").GetComponent<Animator>().SetFloat("hp", 0);
        }
    }

    void LOG(int windowID)
    {
        GUI.skin = skin;
        GUI.Label(new Rect(Screen.width/20, Screen.height/20, Screen.width/5, Screen.height/3), LOGMessage);
        if (quit && GUI.Button(quitRect, language.quit))
        {
            InvokeRepeating("Quit", 0f, 0.03f);
        }
    }

    /// <summary>
    /// Each call reads the overlay alpha, steps the fade, and restores full timeScale once alpha
    /// passes 0.35 so the fade runs at normal speed. Past 0.5 it resets shared state and loads the
    /// full or Lite main menu scene.
    /// </summary>
    void Quit()
    {
        float i = DisplayEF.Zatemnenie();
        
        Time.fixedDeltaTime = 0.025f;
        DisplayEF.Zatemnenie(0.7f, true, false);
        if (i > 0.35) Time.timeScale = 1;

            if (i > 0.5)
            {
                menu_active = false;
                Timer.Restart();
                gamemanage.Lock = false;
                Time.timeScale = 1;
                if (!Quality_Control.isLite)
                    Application.LoadLevel("mainmenu2");
                else
                    Application.LoadLevel("mainmenu2_Lite");
                Time.fixedDeltaTime = 0.025f;
            }

            if (Application.loadedLevelName == "Tutorial")
                TutorialManager.Alpha = i;

    }

    [RPC]
    void quitToMain()
    {
        // Invoke timing follows timeScale, so an interval of timeScale/15 is about 1/15 of a real
        // second; at 0.001 it is 0.0000667 scaled seconds.
        InvokeRepeating("Quit", 0f, Time.timeScale/15);
        menu_active = false;
    }

    void gamMult(int windowID)
    {
        if (cutscenes.poryadok < 10000)
        {
            // Only the side that paused may resume, and resuming sends PAUSE(false) so the other
            // side continues too.
            if (myPause && GUI.Button(resume, language.resume, button))
            {
                menu_active = false;
                menu = true;
                Time.timeScale = 1;
                PauseStatus = false;
                networkView.RPC("PAUSE", RPCMode.OthersBuffered, false);
                myPause = false;
            }
        }
        else
        {
            if(gamemanage.win != 1)
            {

                if (GUI.Button(resume, language.rematch, button)) 
                {
                    // AllBuffered runs Rematch on both sides, including this one.
                    networkView.RPC("Rematch", RPCMode.AllBuffered);
                }
            }
            else
            {
                LOGMessage = language.WaitOtherPlayerSolution;
                log = GUI.Window(1, log, LOG, string.Empty, MultLOG);
            }
        }
            if (GUI.Button(exit, language.quit, button))
            {
                InvokeRepeating("Quit", 0f, Time.timeScale / 15);
                networkView.RPC("quitToMain", RPCMode.OthersBuffered);
            }
    }

    [RPC]
    void Rematch()
    {
        // These statics are reset here, before the level reload, because static fields keep their
        // values across LoadLevel.
        menu_active = false;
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

    void gam(int windowID)
    {
        if(cutscenes.poryadok < 10000)
        {
            if(GUI.Button(resume, language.resume, button))
            {
                menu_active = false;
                menu = true;
                Time.timeScale = 1;
            }
        }
        else
        {
            // In "arcad" after a win (win == 1), next replaces rematch; otherwise the level
            // reloads.
            if (Viborpers.rejim != "arcad" || gamemanage.win != 1)
            {
                if (GUI.Button(resume, language.rematch, button))
                {
                    menu_active = false;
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
            else
                if (Viborpers.rejim == "arcad" && gamemanage.win == 1)
                    if (GUI.Button(resume, language.next, button))
                    {
                        menu_active = false;
                        cutscenes.poryadok = 0;
                        playersclam.clamp = true;
                        gamemanage.Lock = false;

                        Timer.time = 180;
                        Timer.start = false;

                        CCamera.Reset = false;
                        menu = true;
                        Time.timeScale = 1;
                        // Next advances ArcadeManager.poryadok and sets GooFromMenu without
                        // loading a level here.
                        ArcadeManager.poryadok++;
                        ArcadeManager.GooFromMenu = true;
                    }
        }

        if (GUI.Button(exit, language.quit, button))
        {
                InvokeRepeating("Quit", 0f, Time.timeScale/15);
                // Quitting after an arcad win still advances the arcade order.
                if (Viborpers.rejim == "arcad" && gamemanage.win == 1)
                {
                    ArcadeManager.poryadok++;
                }
        }
    }

    void OnPlayerDisconnected(NetworkPlayer Nplayer)
    {
        // Losing the connection sets PauseStatus so OnGUI shows the log with this message.
        PauseStatus = true;
        LOGMessage = language.OnConnectionTrubble;
    }

    void OnDisconnectedFromServer(NetworkDisconnection Ndisconnection)
    {

        PauseStatus = true;
        LOGMessage = language.OnConnectionTrubble;

    }

    void OnApplicationPause(bool pauseStatus2)
    {
        // Tells the other side about an application pause in mult. myPause2 stops a remote
        // unpause from resuming this game.
        if (Viborpers.rejim == "mult")
            networkView.RPC("PAUSE", RPCMode.OthersBuffered, pauseStatus2);

        myPause2 = pauseStatus2;
    }
}

using UnityEngine;

public class AdmobService : MonoBehaviour
{
    public static GameObject Self;
    public AndroidAdMobBanner Banner;
    private float time;
    private bool Switch;
    private int LevelofAd;//определяет тип загруженной сцены: 0 - прочее, 1 - игровой уровень, 2 - меню
    void Awake()
    {
        
        DontDestroyOnLoad(gameObject);
        Self = gameObject;//сохраняет класс для дальнейшего обращения извне

    }

    void Start()
    {
        // Random.Range with ints excludes 8, so the anchor is one of values 0 to 7. The banner is
        // shown and then hidden at once.
        Show((TextAnchor)Random.Range(0, 8));
        Hide();
        //инициализация рекламы с параметрами(ВНИМАНИЕ!!! при инициализации могут возникать ошибки значения TextAnchor это положения аддмоба на экране)
        //TextAnchor.LowerCenter для выврда рекламы вниз по середине
        //TextAnchor.LowerLeft для выврда рекламы вниз слева
        //TextAnchor.LowerRight для выврда рекламы вниз права
        //TextAnchor.MiddleCenter  для выврда рекламы по середине
        //TextAnchor.MiddleLeft для выврда рекламы посередине слева
        //TextAnchor.MiddleRight для выврда рекламы посередине справа
        //TextAnchor.UpperCenter для выврда рекламы вврх по середине
        //TextAnchor.UpperLeft для выврда рекламы вврх слева
        //TextAnchor.UpperRight для выврда рекламы вврх справа
    }
    public void Show(TextAnchor anchor)
    {
        
        Banner.ShowBanner();
        Banner.adBaner.SetBannerPosition(anchor);

    }
    public void Show()//метод вывода рекламы с заранее установленными данными
    {
       
        Banner.ShowBanner();


    }
    public void Hide()//метод скрывания рекламы
    {
        Banner.HideBanner();
    }


    
    void Update()
    {
        
        if (LevelofAd == 2)  //если уровен меню
        {
            if (!DisplayEF.Loading)
            {
                // Switch records whether the menu banner is shown, so Show and Hide run only when
                // loading state changes, not every frame.
                if (Switch)
                {
                    Hide();//скрывается 
                     Switch = !Switch;
                }
            }
            else
            {
                if (!Switch)
                {
                    Show();//иначе отображается
                    Switch = !Switch;

                }
            }
        }



        else
        {
            if (!DisplayEF.Loading)
                Hide();
        }
    }
    void OnLevelWasLoaded()
    {
        // Reset on every load so the previous scene's type is not kept.
        LevelofAd = 0;
        // A Levelmanager object marks a gameplay scene; it is checked before the scene name, so it
        // wins over "menu".
        if (GameObject.Find("Levelmanager") != null)
        {
            InvokeRepeating("IngameAds", 0, 0.5f);   //на уровне учителя
            LevelofAd = 1;
        }

        else if (Application.loadedLevelName.Contains("menu"))
        {
            Show(TextAnchor.UpperRight);   //в менб
            LevelofAd = 2;
        }

    }

    void IngameAds()
    {
        if (cutscenes.poryadok > 5)
        {
            Show(TextAnchor.LowerCenter);
            // Stop polling so the banner is placed only once.
            CancelInvoke("IngameAds");
        }

    }
}

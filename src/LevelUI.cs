/*
 * Shows the level's UI. It listens for Pair values and sound requests on EffectSignals and fills
 * gauges and texts from them. It shows the win and loss panels that LevelManager asks for and
 * backs the menu and restart buttons. Sound settings from the current player are applied half a
 * second after Start.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelUI : MonoBehaviour
{
    [SerializeField] private PlaySounds _playFone;   // ссылка на соньёт
    [SerializeField] private PlaySounds _playSounds;   // ссылка на соньёт

    [SerializeField] private Image imgTime;
    [SerializeField] private Image imgTemp;
    [SerializeField] private Image imgClick;
    [SerializeField] private Text txtTime;
    [SerializeField] private Text txtTemp;
    [SerializeField] private Text txtClick;
    [SerializeField] private Text txtMany;
    [SerializeField] private Text txtCond1;     // первое условие выигрыша
    [SerializeField] private Text txtCond2;     // второе условие выигрыша
    [SerializeField] private Text txtGold;
    [SerializeField] private GameObject winPanel;
    [SerializeField] private Text txtNotTime;
    [SerializeField] private Text txtMonet;
    [SerializeField] private GameObject lossPanel;
    private int maxClickDelay = 1;

    #region MonoBehaviour
    private void OnEnable()
    {
        EffectSignals.OnSendPairUI += ReceivePair;
        EffectSignals.OnPlaySound += PlayEffect;
    }

    private void OnDisable()
    {
        EffectSignals.OnSendPairUI -= ReceivePair; 
        EffectSignals.OnPlaySound -= PlayEffect;
    }

    private void PlayEffect(int numClip)
    {
        // Effects stay silent whenever the player has them turned off, whatever clip is asked for.
        if (GameManager.Instance.currentPlayer.isSoundEffects)
        {
            _playSounds.PlayClip(numClip);
        }
    }

    private void ReceivePair(Pair pair)
    {
        // Channel IDs not listed here are ignored. Channel 5 only stores the delay that
        // ViewTimeClick uses.
        switch (pair.ID)
        {
            case 1:
                ViewTemp(pair.Value);
                break;
            case 2:
                ViewTime(pair.Value);
                break;
            case 3:
                ViewClick(pair.Value);
                break;
            case 4:
                ViewTimeClick(pair.Value);
                break;
            case 5:
                maxClickDelay = pair.Value;
                break;
            case 6:
                ViewMany(pair.Value);
                break;
        }
    }
    void Start()
    {
        Invoke("SetPlaySounds", 0.5f);
    }

    private void SetPlaySounds()
    {
        if(_playSounds != null)
        {
            // Disabled sounds are paused after their volume is set, and the background track
            // starts with clip 0 only when it is enabled.
            _playSounds.SetVolume(GameManager.Instance.currentPlayer.volumeEffects);
            if (!GameManager.Instance.currentPlayer.isSoundEffects)
            {
                _playSounds.PauseSounds();
            }
        }
        if(_playFone != null)
        {
            _playFone.SetVolume(GameManager.Instance.currentPlayer.volumeFone);
            if (!GameManager.Instance.currentPlayer.isSoundFone)
            {
                _playFone.PauseSounds();
            }
            else
            {
                _playFone.PlayClip(0);
            }
        }
    }

    void Update()
    {

    }
    #endregion

    public void ViewTime(int tm)
    {
        // Gauges are full at 150: a burn time or temperature of 75 fills half, and the 135 degree
        // loss point fills 0.9.
        imgTime.fillAmount = (float)tm / 150;
        txtTime.text = $"{tm} c";
    }

    public void ViewTemp(int temp)
    {
        imgTemp.fillAmount = (float)temp / 150;
        txtTemp.text = $"{temp}*";
    }

    public void ViewClick(int cnt)
    {
        txtClick.text = cnt.ToString();
    }
    public void ViewMany(int cnt)
    {
        txtMany.text = cnt.ToString();
    }

    public void ViewTimeClick(int millisec)
    {
        // The fill shrinks as time passes: with maxClickDelay 1000 and 250 milliseconds, the gauge
        // is at 0.75.
        imgClick.fillAmount = (float)(maxClickDelay - millisec) / maxClickDelay;
    }

    // показ только номер = 1 и 2
    public void ViewConditions(int num, string str)
    {
        if (num == 1)
        {
            txtCond1.text = str;
        }
        if (num == 2)
        {
            txtCond2.text = str;
        }
    }

    public void ViewWinPanel(int gold)
    {
        winPanel.SetActive(true);
        txtGold.text = $"Заработано монет : {gold}";
    }
    // показ причины проигрыша
    public void ViewLossPanel(int tm, int gold, int pr)
    {
        lossPanel.SetActive(true);
        string add = "";
        // Reason 1 is running out of tries and reason 2 is overheating; any other code leaves the
        // reason text empty.
        if (pr == 1)
        {
            add = "Кончились попытки.";
        }
        if (pr == 2)
        {
            add = "Котёл перегрет.";
        }

        // tm comes from current100grad, the latest run of seconds at 100 degrees. Above zero the
        // count is shown in the message; at zero a message without a count is used.
        if (tm > 0)
        {
            txtNotTime.text = $"{add} Котел выдавал пар только {tm} сек.";
        }
        else
        {
            txtNotTime.text = $"{add} Котел не выдавал пар нужное время.";
        }
        txtMonet.text = $"Заработано монет : {gold}";        
    }
    #region Кнопки
    public void LoadMenu()
    {
        // Loads the menu scene by name, so that scene must be in the build settings.
        SceneManager.LoadScene("MainScene");
    }
    public void Restart()
    {
        // Reloading the active scene by its build index starts the level over.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
    #endregion
}

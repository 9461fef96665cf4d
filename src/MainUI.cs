using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Main menu: level choice, new game, sound settings and the info panel.
/// </summary>
public class MainUI : MonoBehaviour
{
    // Кнопки выбора уровня
    [SerializeField]
    private Button[] btnLevels;

    // Компонент воспробведения звука
    [SerializeField]
    private PlaySounds _playSounds;

    // Панель настроек
    [SerializeField]
    private GameObject _settingsPanel;

    // Слайдер для настройки громкости фона
    [SerializeField]
    private Slider _sliderFone;

    // Слайдер для настройки громкости эффектов
    [SerializeField]
    private Slider _sliderEffects;

    // Тумблер для озвучки фона
    [SerializeField]
    private Toggle _togleFone;

    // Тумблер для озвучки эффектов
    [SerializeField]
    private Toggle _togleEffects;

    // Панель Сведения об игре
    [SerializeField]
    private GameObject _upPanel;

    // Метод срабатывает 1 раз в начале
    void Start()
    {
        // Invoke calls by method name, so renaming SetPlaySounds breaks this silently.
        Invoke("SetPlaySounds", 0.5f);
    }

    // Метод жизненных циклов вызывается приблизительно 60 раз в секунду
    void Update()
    {
       
    }

    // настройка сохранения звуков
    private void SetPlaySounds()
    {
        if (_playSounds != null)
        {
            // Stored volume is on a 0–100 scale, and SetVolume divides by 100.
            _playSounds.SetVolume(GameManager.Instance.currentPlayer.volumeFone);
            if (!GameManager.Instance.currentPlayer.isSoundFone)
            {
                _playSounds.PauseSounds();
            }
            else
            {
                // Clip 0 is the background track.
                _playSounds.PlayClip(0);
            }
        }

    }


    public void NewGame()
    {
        // Replaces the current player with a fresh PlayerInfo and saves immediately, overwriting
        // progress.
        GameManager.Instance.currentPlayer = new PlayerInfo();
        GameManager.Instance.SaveGame();
        LoadScene(0);
    }

    // панель настроек активация
    public void Settings()
    {
        // активировать панель настроек
        _settingsPanel.SetActive(true);

        // установить значения переключателей
        _togleFone.isOn = GameManager.Instance.currentPlayer.isSoundFone;
        _togleEffects.isOn = GameManager.Instance.currentPlayer.isSoundEffects;

        // установить значения слайдеров
        _sliderFone.value = GameManager.Instance.currentPlayer.volumeFone / 100.0f;
        _sliderEffects.value = GameManager.Instance.currentPlayer.volumeEffects / 100.0f;

        // установить доступность слайдеров
        _sliderFone.interactable = _togleFone.isOn;
        _sliderEffects.interactable = _togleEffects.isOn;
    }

    // озвучка фона вкл/выкл
    public void ChangeSoundFone()
    {
        // Settings change only the in-memory player and are saved in CloseSettings.
        GameManager.Instance.currentPlayer.isSoundFone = _togleFone.isOn;
        _sliderFone.interactable = _togleFone.isOn;
        if (_togleFone.isOn) _playSounds.PlayClip(0);
        else _playSounds.PauseSounds();
    }

    // озвучка эффектов вкл/выкл
    public void ChangeSoundEffects()
    {
        GameManager.Instance.currentPlayer.isSoundEffects = _togleEffects.isOn;
        _sliderEffects.interactable = _togleEffects.isOn;
    }

    // громкость фона
    public void ChangeVolumeFone()
    {
        // The cast truncates, so a slider value of 0.999 stores 99.
        GameManager.Instance.currentPlayer.volumeFone = (int)(_sliderFone.value * 100.0f);
        _playSounds.SetVolume(GameManager.Instance.currentPlayer.volumeFone);
    }

    // громкость эффектов
    public void ChangeVolumeEffects()
    {
        GameManager.Instance.currentPlayer.volumeEffects = (int)(_sliderEffects.value * 100.0f);
    }

    // панель настроек деактивация
    public void CloseSettings()
    {
        GameManager.Instance.SaveGame();
        _settingsPanel.SetActive(false);
    }

    public void LoadScene(int num)
    {
        // num is stored as the current level, and every level shares one scene.
        GameManager.Instance.currentPlayer.currentLevel = num;
        SceneManager.LoadScene("LevelScene");
    }

    // выход из игры
    public void Quit()
    {
        Application.Quit();
    }

    // показ панели информации
    public void ViewUpPanel()
    {
        _upPanel.SetActive(true);
    }

    // закрытие панели информации
    public void CloseUpPanel()
    {
        _upPanel.SetActive(false);
    }
}

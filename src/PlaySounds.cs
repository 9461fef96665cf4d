using UnityEngine;

public class PlaySounds : MonoBehaviour
{
    // Массив ссылок на звуки
    [SerializeField]
    private AudioClip[] _clips;

    // Источник звука
    [SerializeField]
    private AudioSource _source;

    // посылка звука
    public void PlayClip(int num)
    {
        // если правильный дескриптор звука
        if (num < _clips.Length)
        {
            // установить клипсу звука
            _source.clip = _clips[num];
            // воспроизвести звук
            _source.Play();
        }
    }

    // пауза звука
    public void PauseSounds()
    {
        _source.Pause();
    }

    // программное установление громкости
    public void SetVolume(float vol)
    {
        // vol is on a 0–100 scale, so 50 becomes 0.5.
        _source.volume = vol / 100.0f;
    }
}

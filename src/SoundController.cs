/*
 * Plays the game's audio through the static instance: short effects, three overlapping collision
 * voices and a background song. The on/off choice for the song is stored in PlayerPrefs under
 * "backgroundmusic". Start takes nine AudioSources from this object in component order, defaults
 * that choice to on and applies it through UpdateBackgroundMusic, which also swaps the music
 * button icons and briefly shows the song title. Pausing and unpausing change only the volume,
 * while muting stops or starts playback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SoundController : MonoBehaviour {

    /// <summary>
    /// Set in Awake by the first instance; any later duplicate removes its own component.
    /// </summary>
    public static SoundController instance;

    /// <summary>
    /// Index 0 is the music-off icon and index 1 is the music-on icon, as used in
    /// UpdateBackgroundMusic.
    /// </summary>
    private Sprite[] songIcons;     // icon pencet nyalain mute

    private GameObject textSongTitle;

    private bool playBackgroundMusic;
    private AudioSource audioCollide1;
    private AudioSource audioCollide2;
    private AudioSource audioCollide3;
    private AudioSource audioPop;
    private AudioSource audioExplode;
    private AudioSource audioType;
    private AudioSource audioUhOh;
    private AudioSource audioBeep;
    private AudioSource song;

    private float maxSongVolume = 0.5f;

    // inisialisasi awal, dipanggil pertama kali
    void Awake() {
        // instance = ini
        if (instance == null) {
            instance = this;
        } else if (instance != this) {
            // Destroy(this) removes only this component, not its GameObject.
            Destroy(this);
        }
    }

    // Use this for initialization
    void Start () {

        // icon toggle bg music
        songIcons = Resources.LoadAll<Sprite>("notes");
        // This is null when no object has that name, and every use checks for null.
        textSongTitle = GameObject.Find("SongTitle");

        // audio
        AudioSource[] allSounds = GetComponents<AudioSource>();
        // Needs at least nine AudioSource components in the order assigned here; with fewer, the
        // missing index throws.
        audioCollide1 = allSounds[0];
        audioCollide2 = allSounds[1];
        audioCollide3 = allSounds[2];
        audioPop = allSounds[3];
        audioExplode = allSounds[4];
        audioType = allSounds[5];
        audioUhOh = allSounds[6];
        audioBeep = allSounds[7];
        song = allSounds[8];

        // 1 artinya bg music nyala
        if (!PlayerPrefs.HasKey("backgroundmusic")) {
            // On the first run, background music defaults to on.
            PlayerPrefs.SetInt("backgroundmusic", 1);
        }
        song.volume = maxSongVolume;
        UpdateBackgroundMusic();
    }

    // mainkan sound collide
    public void PlayCollide() {
        // Uses the first idle one of three sources, so up to three collision sounds can overlap. A
        // fourth collision while all three are playing is dropped. Pitch varies between 0.9 and
        // 1.1.
        if (!audioCollide1.isPlaying) {
            audioCollide1.pitch = Random.Range(0.9f, 1.1f);
            audioCollide1.Play();
        } else if (!audioCollide2.isPlaying) {
            audioCollide2.pitch = Random.Range(0.9f, 1.1f);
            audioCollide2.Play();
        } else if (!audioCollide3.isPlaying) {
            audioCollide3.pitch = Random.Range(0.9f, 1.1f);
            audioCollide3.Play();
        }
    }

    // mainkan sound pop
    public void PlayPop() {
        audioPop.pitch = Random.Range(1.25f, 1.75f);
        audioPop.Play();
    }

    // mainkan sound type
    public void PlayType() {
        audioType.Play();
    }

    // mainkan sound uhoh
    public void PlayUhOh() {
        audioUhOh.Play();
    }

    // mainkan sound beep
    public void PlayBeep() {
        audioBeep.Play();
    }

    // mainkan sound explode
    public void PlayBoom() {
        audioExplode.pitch = Random.Range(1.5f, 2f);
        audioExplode.Play();
    }

    // pause background music
    public void PauseSong() {
        // Muting by volume keeps the song playing silently, so UnpauseSong brings it back at its
        // current position.
        song.volume = 0;
    }

    // unpause background music
    public void UnpauseSong() {
        song.volume = maxSongVolume;
    }

    // mute unmute background music
	public void MuteUnmuteBackgroundmusic() {
        // The flipped flag is saved, then read back and applied by UpdateBackgroundMusic.
        playBackgroundMusic = !playBackgroundMusic;
        PlayerPrefs.SetInt("backgroundmusic", (playBackgroundMusic ? 1 : 0));
        UpdateBackgroundMusic();
    }

    // update icon mute unmute background music
    public void UpdateBackgroundMusic() {
        // Needs GameController.instance with both music buttons assigned, because it sets their
        // icons here.
        playBackgroundMusic = (PlayerPrefs.GetInt("backgroundmusic") == 1);
        if (playBackgroundMusic) {
            song.Play();
            GameController.instance.buttonMusic.GetComponent<Image>().sprite = songIcons[1];
            GameController.instance.buttonMusicAtMenu.GetComponent<Image>().sprite = songIcons[1];
            // judul lagu
            if (textSongTitle != null) {
                // A nonzero alpha shows the title, and AutoOffSongTitle hides it again five
                // seconds later.
                textSongTitle.GetComponent<Text>().color = new Color(255f, 255f, 255f, 255f);
                StartCoroutine(AutoOffSongTitle());
            }
        } else {
            song.Stop();
            GameController.instance.buttonMusic.GetComponent<Image>().sprite = songIcons[0];
            GameController.instance.buttonMusicAtMenu.GetComponent<Image>().sprite = songIcons[0];
            // judul lagu
            if (textSongTitle != null) {
                textSongTitle.GetComponent<Text>().color = new Color(255f, 255f, 255f, 0f);
            }
        }
    }

    // off judul lagu setelah 5 detik
    IEnumerator AutoOffSongTitle() {
        yield return new WaitForSeconds(5);
        // judul lagu
        if (textSongTitle != null) {
            textSongTitle.GetComponent<Text>().color = new Color(255f, 255f, 255f, 0f);
        }
    }
}

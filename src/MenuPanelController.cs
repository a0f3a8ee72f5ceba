/*
 * Shows the player's saved records on a menu panel one at a time, changing every four seconds.
 * ReadRecords fills parallel title and content lists from GameController.instance and keeps only
 * records that are set. Update counts frame time and, at each interval, writes the current pair
 * into two text labels and advances a wrapping index. ResetRecords clears the stored records and
 * rebuilds the lists.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MenuPanelController : MonoBehaviour {

    public Text textHighestScore;
    public Text textLongestPlay;
    public Text textMostWord;
    public Text textLongestWord;
    public Button buttonResetRecord;
    private Text textTitle;
    private Text textContent;

    private float timeCounter;
    private const float timeToChangeInfo = 4f;
    private int infoIndex;

    private List<string> recordTitles;
    private List<string> recordContents;

    /// <summary>
    /// OnEnable runs before Start and again on every re-enable, so the lists exist before the first
    /// Update and reflect records that changed while the panel was hidden.
    /// </summary>
    private void OnEnable() {
        ReadRecords();
    }

    void Start() {
        textTitle = GameObject.Find("TextInfoTitle").GetComponent<Text>();
        textContent = GameObject.Find("TextInfoContent").GetComponent<Text>();
        // The labels start blank, so the first record appears only after the first four-second
        // interval.
        textTitle.text = string.Empty;
        textContent.text = string.Empty;
        infoIndex = 0;
        timeCounter = 0;
    }
	
	// Update is called once per frame
	void Update () {

        // update hanya ketika ada informasi records
        if (timeCounter >= timeToChangeInfo) {
            // judul info
            if (infoIndex <= (recordTitles.Count - 1)) {   // masih ada info
                // Both branches test recordTitles.Count, and that count also fits recordContents
                // because ReadRecords adds titles and contents in pairs.
                textTitle.text = recordTitles[infoIndex];
            } else {    // no more info
                textTitle.text = string.Empty;
            }
            // isi info
            if (infoIndex <= (recordTitles.Count - 1)) {   // masih ada info
                textContent.text = recordContents[infoIndex];
            } else {    // no more info
                textContent.text = string.Empty;
            }
            infoIndex += 1;     // next index
            // Example of the wrap: with three records the labels show indexes 0, 1, 2 and then 0
            // again. With no records Count - 1 is -1, so the labels stay blank and the index
            // resets to 0 at each interval.
            if (infoIndex > (recordTitles.Count - 1)) {
                infoIndex = 0;  // back to 1st record
            }
            timeCounter = 0;    // counter time rewind
        } else {
            timeCounter += Time.deltaTime;
        }
    }

    // membaca pencapaian-pencapaian
    private void ReadRecords() {
        // inisialisasi
        recordTitles = new List<string>();
        recordContents = new List<string>();
        recordTitles.Clear();
        recordContents.Clear();
        // baca records
        // record skor tertinggi
        int highscore = GameController.instance.GetHighScore();
        if (highscore > 0) {
            recordTitles.Add("Skor tertinggi");
            recordContents.Add(highscore.ToString());
        }
        // record permainan terpanjang
        float longestPlay = GameController.instance.GetLongestPlay();
        if (longestPlay > 0f) {
            recordTitles.Add("Permainan terlama");
            recordContents.Add(GameController.instance.Float2Time(longestPlay));
        }
        // record banyaknya kata terbanyak
        int mostWord = GameController.instance.GetMostWord();
        if (mostWord > 0) {
            recordTitles.Add("Kata terbanyak");
            recordContents.Add(mostWord.ToString());
        }
        // record kata terpanjang
        string longestWord = GameController.instance.GetLongestWord();
        if (longestWord != string.Empty) {
            recordTitles.Add("Kata terpanjang");
            recordContents.Add("'" + longestWord + "'");
        }
    }

    // mereset catatan
    public void ResetRecords() {
        GameController.instance.ResetRecords();
        // infoIndex is not reset here. If the rebuilt lists are shorter, the next interval blanks
        // the labels and wraps the index to 0.
        ReadRecords();  // baca ulang
    }
}

/*
 * Handles one letter piece: optional spinning, click selection, a collision sound and removal when
 * it leaves the view. On a left click during play, every piece raycasts the click point, and only
 * the piece that was hit responds. Selecting a piece appends its letter to
 * GameController.instance.wordToCheck and its name to pieceSelectedList, so the two stay aligned
 * with one entry per selected piece. Clicking a piece that is already selected deselects it and
 * every piece selected after it.
 */
using System.Collections.Generic;
using UnityEngine;

public class PieceController : MonoBehaviour {

    public int nthIndex;
    public int positionX;
    public char pieceChar;
    public bool pieceSelected;
    public int piecePoint;
    public int pieceKind;   // 0 biasa, 1 silver, 2 gold, 3 diamond
    public bool spinning;

    private float angle;

    // Use this for initialization
    void Start() {
        // Random.Range with int arguments returns a value from -1000 to 999. This is the spin
        // speed in degrees per second, and its sign sets the direction.
        angle = Random.Range(-1000, 1000);
    }

    private void Update() {
        if (spinning) {
            gameObject.transform.Rotate(new Vector3(0, 0, Time.deltaTime*angle));
        }
    }

    void LateUpdate() {
        // gerakan ketika piece ditekan
        if (GameController.instance.appState == GameController._APPSTATE_PLAY) {
            if (Input.GetMouseButtonDown(0)) {
                Ray2D ray = new Ray2D(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
                RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction);
                if (hit.collider != null) {
                    GameObject obj = hit.collider.gameObject;
                    // Only the piece under the click reacts, and spinning pieces ignore clicks.
                    if ((obj == this.gameObject) && (!this.spinning)) {
                        // select piece
                        if (!pieceSelected) {
                            SoundController.instance.PlayType();
                            pieceSelected = true;
                            // tambahkan pewarnaan
                            GameController.instance.wordToCheck += obj.GetComponent<PieceController>().pieceChar;
                            int nth = obj.GetComponent<PieceController>().nthIndex;
                            obj.GetComponent<SpriteRenderer>().sprite = GameController.instance.GetPieceSprite(nth, true);
                            GameController.instance.pieceSelectedList.Add(obj.name);
                            GameController.instance.UpdateLabelWordToCheck();
                        } else {
                            // diselect piece
                            string pieceName = obj.name;
                            // IndexOf returns -1 for a name that is not in the list, and in that
                            // case nothing changes.
                            int indexOf = GameController.instance.pieceSelectedList.IndexOf(pieceName);
                            // deselect satu persatu dan letakkan sesuai index selected, yg setelahnya di deselected semua
                            if (indexOf >= 0) {
                                // Walks back from the last selection to the clicked one, restoring
                                // each unselected sprite and dropping each name. Example: with A,
                                // B, C and D selected and the word "ABCD", clicking B (index 1)
                                // removes indexes 3, 2 and 1 and leaves "A".
                                int itrAgain = GameController.instance.pieceSelectedList.Count - 1;
                                while (itrAgain >= indexOf) {
                                    GameObject go = GameObject.Find(GameController.instance.pieceSelectedList[itrAgain]);
                                    // A selected piece that left the view is already destroyed;
                                    // its name is still removed below.
                                    if (go != null) {
                                        go.GetComponent<PieceController>().pieceSelected = false;
                                        int nth = go.GetComponent<PieceController>().nthIndex;
                                        go.GetComponent<SpriteRenderer>().sprite = GameController.instance.GetPieceSprite(nth, false);
                                    }
                                    GameController.instance.pieceSelectedList.RemoveAt(itrAgain);
                                    itrAgain -= 1;
                                }
                                // String.Remove(indexOf) keeps only the first indexOf characters,
                                // which matches the entries left in the list.
                                GameController.instance.wordToCheck = GameController.instance.wordToCheck.Remove(indexOf);
                                GameController.instance.UpdateLabelWordToCheck();
                            }
                        }
                    }
                }
            }
        }
    }

    // menabrak objek lain
    void OnTriggerEnter2D(Collider2D other) {
        // Plays on every trigger contact, with any collider.
        SoundController.instance.PlayCollide();
    }

    // ketika objek menghilang
    void OnBecameInvisible() {
        // hapus objek otomatis
        Destroy(this.gameObject);
    }
}

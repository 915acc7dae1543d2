/*
 * Shows an information view by rotating `obj` and swapping its image, then hides it again the same
 * way. `Flip` saves the current sprite before replacing it, and `CancelFlip` restores it. Each
 * call plays a sound when `UserInfo.hasSound` is 1. Each call also starts a rotation toward 180 on
 * every axis, and half a second later `Flip2` starts a second rotation toward 360.
 */
using UnityEngine;
using UnityEngine.UI;

public class FlipTheBoard : MonoBehaviour {

    public GameObject obj;
    public GameObject cancelBtn;
    public Transform cancelPos;
    public GameObject infoBtn;
    public GameObject tChild;
    public GameObject infoObject;
    private Vector3 flip1 = new Vector3(180, 180, 180);
    private Vector3 flip2 = new Vector3(360, 360, 360);
    private Image infobutton;
    /// <summary>
    /// Holds the sprite that `Flip` replaces, so `CancelFlip` can put it back.
    /// </summary>
    private Sprite backupImage;
    public Sprite infoBtnImage;

    public void Flip() {
        if (UserInfo.hasSound == 1) {
            GetComponent<AudioSource>().Play();
        }
        iTween.RotateTo(obj, iTween.Hash("rotation", flip1, "time", 1.8f));
        cancelBtn.SetActive(true);
        infoBtn.SetActive(false);
        tChild.SetActive(false);
        infoObject.SetActive(true);
        // Calls `Flip2` by name, so renaming `Flip2` silently stops the second rotation.
        Invoke("Flip2", 0.5f);
        infobutton = obj.GetComponent<Image>();
        backupImage = infobutton.sprite;
        infobutton.sprite = infoBtnImage;
    }

    public void CancelFlip() {
        if (UserInfo.hasSound == 1) {
            GetComponent<AudioSource>().Play();
        }
        iTween.RotateTo(obj, iTween.Hash("rotation", flip1, "time", 1.8f));
        // `infobutton` is assigned only in `Flip`, so calling this before any `Flip` has no image
        // to restore.
        infobutton.sprite = backupImage;
        cancelBtn.SetActive(false);
        infoBtn.SetActive(true);
        tChild.SetActive(true);
        infoObject.SetActive(false);
        Invoke("Flip2", 0.5f);
    }

    public void Flip2() {
        iTween.RotateTo(obj, iTween.Hash("rotation", flip2, "time", 1.8f));
    }
}

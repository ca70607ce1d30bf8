/*
 * Drives a row of ring images: Open zeroes every fill and shows the object, Close hides it, and
 * the Show overloads either set one image's fill rate (zero-based index) or restore one image's
 * scale (one-based index).
 */
using UnityEngine;
using UnityEngine.UI;

public class StorageShow : MonoBehaviour {
    /// <summary>
    /// 光环图片
    /// </summary>
    public Image[] sprites;

    public bool isOpen { get; private set; }

    public void Open() {
        for (int i = 0; i < sprites.Length; i++) {
            sprites[i].fillAmount = 0;
        }

        gameObject.SetActive(true);
        isOpen = true;
    }

    public void Close() {
        isOpen = false;
        gameObject.SetActive(false);
    }

    public void Show(int index) {
        // Index here is one-based, so 3 touches sprites[2]; zero or less does nothing.
        if (index > sprites.Length) return;
        if (index > 0) sprites[index - 1].transform.localScale = Vector3.one;
    }

    public void Show(int index,float rate) {
        if (index >= sprites.Length) return;
        sprites[index].fillAmount = rate;
    }
}

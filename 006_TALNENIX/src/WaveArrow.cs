/*
 * Shows a wave arrow in a past, current or future look by toggling three child objects. Each
 * setter sets all three, so the calls can come in any order.
 */
using UnityEngine;

public class WaveArrow : MonoBehaviour
{
    [SerializeField] private GameObject furture;
    [SerializeField] private GameObject cover;
    [SerializeField] private GameObject highlight;

    public void SetPast()
    {
        furture.SetActive(true);
        cover.SetActive(true);
        highlight.SetActive(false);
    }

    public void SetCurrent()
    {
        furture.SetActive(true);
        cover.SetActive(false);
        highlight.SetActive(true);
    }

    public void SetFuture()
    {
        furture.SetActive(false);
        cover.SetActive(false);
        highlight.SetActive(false);
    }
}

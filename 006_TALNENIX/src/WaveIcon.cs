/*
 * Shows a wave marker as past, current or future; each setter turns on exactly one of its three
 * child objects and hides the other two.
 */
using UnityEngine;

public class WaveIcon : MonoBehaviour
{
    [SerializeField] private GameObject past;
    [SerializeField] private GameObject current;
    [SerializeField] private GameObject furture;

    public void SetPast()
    {
        past.SetActive(true);
        current.SetActive(false);
        furture.SetActive(false);
    }

    public void SetCurrent()
    {
        past.SetActive(false);
        current.SetActive(true);
        furture.SetActive(false);
    }

    public void SetFuture()
    {
        past.SetActive(false);
        current.SetActive(false);
        furture.SetActive(true);
    }
}

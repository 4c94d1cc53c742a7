/*
 * Reveals light objects one by one with a short real-time pause, or hides them all at once; both
 * loops use the first 14 array entries, so the array needs at least 14.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChuChangEffect : MonoBehaviour {

    public GameObject[] effectGuang;

    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void setGuangDisable()
    {
        for(int i=0;i<14;i++)
        {
            effectGuang[i].SetActive(false);
        }
    }

    public void setGuangEnable()
    {
        StartCoroutine(DelayDisplay());
    }
    IEnumerator DelayDisplay()
    {
        for(int i=0;i<14;i++)
        {
            effectGuang[i].SetActive(true);
            // Real-time wait, so the reveal keeps going while Time.timeScale is 0.
            yield return new WaitForSecondsRealtime(0.08f);
        }
    }
}

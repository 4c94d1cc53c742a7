/*
 * Draws an integer as a row of digit sprites, creating Image children from m_prefab only when more
 * digits are needed and hiding the unused ones.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;

public class UIAtlasFontNumber : MonoBehaviour {

	public Sprite[] m_numberSprites;
	public int m_fontWidth = 17;
	public GameObject m_prefab;
	public List<Image> m_images = new List<Image>();

	public int m_number;

	public void SetNumber(int number, float childOffset,bool tag = false)
	{
		m_number = number;

		List<int> numbers = new List<int> ();
		// Digits are collected least significant first, and do-while gives 0 one digit; for 407
		// the list is [7,0,4], drawn reversed as 4,0,7.
		do  {
			int units = number % 10;
			number /= 10;
			numbers.Add (units);
		} while( number > 0);

		int offset = 0;
		if (tag) {
			// With tag set, the row shifts left by 20 per extra digit, for example by 40 for three
			// digits.
			offset = (numbers.Count - 1) * 20;
		}

		float startX = m_prefab.transform.localPosition.x - offset;
		if (numbers.Count > m_images.Count) {
			int addCount = numbers.Count - m_images.Count;
			for (int i = 0; i < addCount; ++i) {
				GameObject obj = GameObject.Instantiate (m_prefab, this.transform);
				obj.transform.localPosition = new Vector3 (startX + m_images.Count * m_fontWidth, 0, 0);
				Image image = obj.GetComponent<Image> ();
				m_images.Add (image);
			}
		}

		for (int i = 0; i < numbers.Count; ++i) {
			// The spacing is m_fontWidth minus childOffset, so 17 and 2 give 15 units; sprites are
			// indexed by digit, so m_numberSprites must hold 0 to 9 in order.
			m_images [i].transform.localPosition = new Vector3 (startX + i * (m_fontWidth - childOffset), 0, 0);
			m_images [i].gameObject.SetActive (true);
			m_images [i].sprite = m_numberSprites [numbers [numbers.Count - 1 - i]];
		}

		for (int i = numbers.Count; i < m_images.Count; ++i) {
			m_images [i].gameObject.SetActive (false);
		}
	}
	public void SetColor(Color color){
		for (int i = 0; i < m_images.Count; ++i) {
			m_images [i].color = color;
		}
	}

	public void hide(){
		for (int i = 0; i < m_images.Count; ++i) {
			m_images [i].gameObject.SetActive (false);
		}
	}

	public void Show(){
		for (int i = 0; i < m_images.Count; ++i) {
			m_images [i].gameObject.SetActive (true);
		}
	}
}

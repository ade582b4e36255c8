/*
 * Places a star prefab instance in each holder and shows rarity as a row of stars chosen by the
 * maximum count (1 to 7). ShowStarsNumMax first shows every star in the row as empty, then raises
 * the filled ones one by one. ShowStarsNumMaxNew fills the stars directly and raises the last one
 * after a delay when it is new, as in evolution. Both methods store the chosen row in
 * currentStars, which the coroutines read later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RarityStars : MonoBehaviour
{
	[SerializeField] private Transform RarityStarPrefab;

	// STAR GROUPS
	[SerializeField] private GameObject[] stars_all;
	[SerializeField] private GameObject[] stars_1;
	[SerializeField] private GameObject[] stars_2;
	[SerializeField] private GameObject[] stars_3;
	[SerializeField] private GameObject[] stars_4;
	[SerializeField] private GameObject[] stars_5;
	[SerializeField] private GameObject[] stars_6;
	[SerializeField] private GameObject[] stars_7;
	
	/// <summary>
	/// Index 0 holds the one-star row, so a maximum of n uses starSets[n - 1].
	/// </summary>
	private List<GameObject[]> starSets;
	private GameObject[] currentStars;
	
	void Awake()
	{
		starSets = new List<GameObject[]>()
		{
			stars_1,
			stars_2,
			stars_3,
			stars_4,
			stars_5,
			stars_6,
			stars_7
		};

		// Each holder in stars_all gets one prefab instance at its local origin with unit scale,
		// so every Star lookup below depends on Awake having run.
		for (int i = stars_all.Length - 1; i >= 0; i--)
		{
			GameObject starHolder = stars_all[i];

			Transform rarityStar = Instantiate(RarityStarPrefab);
			rarityStar.parent = starHolder.transform;
			rarityStar.localPosition = Vector3.zero;
			rarityStar.localRotation = Quaternion.identity;
			rarityStar.localScale = Vector3.one;
		}
	}
	
	public void ShowStarsNumMax(int numStars, int maxStars)
	{
		// numStars below 1 or above maxStars, or maxStars above 7, is rejected. Because maxStars
		// must be at least numStars, the index below is never negative.
		if(maxStars < numStars || numStars < 1 || maxStars > 7)
		{
			Debug.LogError("star or max star count error");
			return;
		}
		
		currentStars = starSets[maxStars - 1];
		if(currentStars == null)
		{
			Debug.LogError("no current stars");
			return;
		}
		
		// Make sure stars are hidden that we're not showing.
		for(int i = 0; i < currentStars.Length; i++)
		{
			GameObject star = currentStars[i];
			star.GetComponentInChildren<Star>().Show(false);
		}
		
		// The filled stars are raised by a coroutine, starting 0.1 seconds later.
		StartCoroutine(AnimateStars(numStars));
	}

	public void ShowStarsNumMaxNew(int numStars, int maxStars)
	{
		if (maxStars < numStars || numStars < 1 || maxStars > 7)
		{
			Debug.LogError("star or max star count error");
			return;
		}

		currentStars = starSets[maxStars - 1];
		if (currentStars == null)
		{
			Debug.LogError("no current stars");
			return;
		}

		// When numStars is below maxStars, the top filled star is treated as newly gained.
		bool isEvove = true;
		if (numStars == maxStars)
		{
			isEvove = false;
		}

		// Make sure stars are hidden that we're not showing.
		for (int i = 0; i < currentStars.Length; i++)
		{
			GameObject star = currentStars[i];
			bool isfilled;
			if (isEvove)
			{
				// Example: (3, 5) fills stars 0 and 1, leaves 3 and 4 empty, and raises star 2
				// half a second later. With (3, 3), stars 0 to 2 are filled and none is raised.
				isfilled = (i < numStars - 1);
			}
			else
			{
				isfilled = (i < numStars);
			}
			star.GetComponentInChildren<Star>().Show(isfilled);

			if (isEvove && i == (numStars - 1))
			{
				StartCoroutine(RaiseNewStar(i));
			}
		}
	}

	public void Hide()
	{
		HideAllStars();
	}

	// Hide all the stars for this instance
	private void HideAllStars()
	{
		if (stars_all == null) return;
		foreach (GameObject star in stars_all)
		{
			Star s = star.GetComponentInChildren<Star>();
			if (s != null)
			{
				s.Hide();
			}
		}
	}

	// Show the given number of stars, raise and animate each one
	private IEnumerator AnimateStars(int numStars)
	{
		yield return new WaitForSeconds(0.1f);
		// Raises stars 0 to numStars - 1 with 0.2 seconds between them. With 3 stars, the last one
		// rises about 0.5 seconds after the call.
		for (int i = 0; i < numStars; ++i)
		{
			GameObject star = currentStars[i];
			if (i + 1 <= numStars)
			{
				star.GetComponentInChildren<Star>().Raise();
				yield return new WaitForSeconds(0.2f);
			}
		}
	}

	// Raise the star after a delay
	private IEnumerator RaiseNewStar(int num)
	{
		yield return new WaitForSeconds(0.5f);

		RaiseStar(num);
	}

	// Raise the star that was never raised
	private void RaiseStar(int starNum)
	{
		GameObject star = currentStars[starNum];
		Star s = star.GetComponentInChildren<Star>();
		s.GetComponentInChildren<Star>().Raise();
	}

	/// <summary>
	/// Sets the type on every star, so it affects the sprite chosen at the next Show or Raise.
	/// </summary>
	public void ChangeStarType(Star.RARITY_STAR_TYPE type)
	{
		foreach (GameObject star in stars_all)
		{
			Star s = star.GetComponentInChildren<Star>();
			if (s != null)
			{
				s.Type = type;
			}
		}
	}
}

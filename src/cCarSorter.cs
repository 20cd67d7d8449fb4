/*
 * Waits 0.2 seconds, then shifts every sprite under each car's parent back by ten sorting steps
 * per array index, and then removes itself.
 */
using UnityEngine;

public class cCarSorter : MonoBehaviour
{

	public CarController2D[] m_cars;
	float m_wait = 0.2f;
		
	void Update ()
	{

		m_wait -= Time.deltaTime;
		if (m_wait <= 0) {
			for (int x = 1; x < m_cars.Length; ++x) {
				// The car at index 0 keeps its order, and the car at index 2 gets -20 added to
				// each of its sprites.
				sortCar (m_cars [x].transform.parent, (-x) * 10);
			}			
			
			Destroy (this);
		}
	}
	
	void sortCar (Transform car, int layerOrder)
	{
	
		
		findSprites (car, layerOrder);
	}

	void findSprites (Transform tr, int layerOrder)
	{
		foreach (Transform child in tr) {
			SpriteRenderer sprite = child.GetComponent<SpriteRenderer> ();
			if (sprite) {
				sprite.sortingOrder += layerOrder;
			}
			findSprites (child, layerOrder);
		}
	}
}

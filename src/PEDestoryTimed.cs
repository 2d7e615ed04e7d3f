using UnityEngine;

/// <summary>
/// Both Unity callbacks are empty, so adding this component changes nothing at runtime.
/// </summary>
public class PEDestoryTimed : MonoBehaviour
{
	// Start is called before the first frame update
	void Start()
	{
		
	}

	// Update is called once per frame
	void Update()
	{
		
	}
}

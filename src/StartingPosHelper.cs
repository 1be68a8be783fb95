/*
 * Hides the assigned helper object when the scene starts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TexturePacker_Loader;
using LitJson;


public class StartingPosHelper : MonoBehaviour
{

	/// <summary>
	/// Must be assigned in the inspector, or Start fails.
	/// </summary>
	public GameObject helpCube;

    // Use this for initialization
    void Start ()
	{
		helpCube.SetActive(false);
	}
}

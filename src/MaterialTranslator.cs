/*
 * On start, replaces the MeshRenderer's material with ptMaterial when the PT preference is 1.
 */
using UnityEngine;

public class MaterialTranslator : MonoBehaviour
{
    public Material ptMaterial;

    void Start()
    {
        if (PlayerPrefs.GetInt("PT", 0) == 1)
        {
            GetComponent<MeshRenderer>().material = ptMaterial;
        }
    }
}

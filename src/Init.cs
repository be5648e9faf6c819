/*
 * On start, loads the Title scene right away.
 */
using UnityEngine;

public class Init : MonoBehaviour
{
    public void Start()
    {
        Application.LoadLevel("Title");
    }

    public void Update()
    {
    }
}

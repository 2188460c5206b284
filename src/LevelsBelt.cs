using UnityEngine;

/// <summary>
/// A tank's grade belt: marks up to the upgrade stage are lit.
/// </summary>
public class LevelsBelt : MonoBehaviour
{
    public GameObject[] Marks;

    public void SetValue(int stage)
    {
        for (int i = 0; i < Marks.Length; i++)
            Marks[i].SetActive(i <= stage);
    }
}

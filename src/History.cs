/*
 * A single scene-wide History component, where the first Awake wins and later copies remove
 * themselves. It keeps item records and arrows, and adds frame time to the first record's time
 * until two-player mode has ended.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class History : MonoBehaviour
{
    public static History instance;

    public List<ItemData> listData = new List<ItemData>();

    public List<Arrow> arrows = new List<Arrow>();

    private void Awake()
    {
        if (instance != null)
        {
            Destroy(this);
        }
        else
        {
            instance = this;
        }
    }

    void Update()
    {
        if (!GameController.instance.isEndMode2Player)
        {
            listData.First().time += Time.deltaTime;
        }
        else
        {
            listData.First().time += 0f;
        }
    }

    public void ClearList()
    {
        listData.Clear();
    }
}

/*
 * Skin-selection page. On first entry it creates one ViewBlock per skin sprite, and OnShow lays
 * them out in a row centred on the chosen skin, with brightness falling off by distance.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 选择逻辑
/// </summary>
public class Menu3D : Page2D
{

    ViewBlock[] _objects;

    public override void OnPageEnter(bool state)
    {
        base.OnPageEnter(state);

        // Built only once; OnShow and OnUnlock index this array, so the page must have been
        // entered first.
        if (_objects == null)
        {
            _objects = new ViewBlock[Manager._Manager.NormalSprites.Length];
            for (int i = 0; i < _objects.Length; i++)
            {
                var _block = Instantiate(Manager._Manager.NormalSprites[i]) as GameObject;
                _block.transform.SetParent(transform);
                _objects[i] = _block.AddComponent<ViewBlock>();
                _objects[i].OnStart(i);
            }
        }
    }

    public override void OnPageExit()
    {
        base.OnPageExit();
    }
	
    // Update is called once per frame
    void Update()
    {

    }

    internal void OnShow(int current, bool animtor)
    {   
        //设置在视野中
        for (int i = 0; i < _objects.Length; i++)
        {
            float light;
            if (i == current)
            {
                light = 1f;
            }
            else
            {
                // Distance 1 gives 0.5, distance 2 gives 0.25 and distance 3 gives about 0.17,
                // which is cut to 0, so at most two neighbours per side show.
                light = 0.5f / Mathf.Abs(i - current);

                if (light < 0.2f)
                {
                    light = 0f;
                }
            }

            // Skins are 2 units apart, with the chosen one at x 0.
            Vector3 position = new Vector3((i - current) * 2, -1, -1);
            _objects[i].ShowPosition(position, new Vector3(light, light), animtor);
        }
    }

    internal void OnUnlock(int current)
    {
        _objects[current].UnLock();
    }
}

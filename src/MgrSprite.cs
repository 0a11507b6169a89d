/*
 * Caches Sprites by name, reading each from the SpriteRenderer of a prefab under the Resources
 * "Sprite/" folder so each name is loaded once, until InitLogout empties the cache.
 */
using UnityEngine;
using System.Collections.Generic;

public class MgrSprite : BaseMgrSingleton<MgrSprite>
{
    private Dictionary<string, Sprite> list = new Dictionary<string, Sprite>();

    public void InitLogout()
    {
        list.Clear();
    }

    public Sprite GetSprite(string spriteName)
    {
        // A cached name returns at once without touching Resources.
        if (list.ContainsKey(spriteName))
        {
            return list[spriteName];
        }
        else
        {
            // The name is appended to the folder path, so "Icon" loads the prefab at
            // "Sprite/Icon".
            GameObject obj = Resources.Load<GameObject>("Sprite/" + spriteName);
            if (obj != null)
            {
                Sprite sprite = obj.GetComponent<SpriteRenderer>().sprite;
                if (sprite == null)
                {
                    DebugGame.LogWarning("Sprite/" + spriteName + " 没有SpriteRenderer控件  ");
                    return null;
                }
                // Only a found sprite is cached, so a failed name is looked up again on every
                // call.
                list.Add(spriteName, sprite);
                return sprite;
            }
            else
            {
                DebugGame.LogWarning("Sprite/" + spriteName + " 没有obj预制  ");
            }
        }
        return null;
    }
}

/*
 * Advances through the title sprites on each Fire1 press and deactivates the object on the third
 * press.
 */
using UnityEngine;

public class titleScreen : MonoBehaviour
{
    int idx;
    public Sprite[] spr;

    public SpriteRenderer b;
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetButtonDown("Fire1"))
        {
            idx+=1;
            if(idx==3)
            {
                gameObject.SetActive(false);

            }
            // Still runs on the third press, so spr needs four entries.
            b.sprite=spr[idx];

        }
    }
}

/*
 * Plays a named sprite animation on the assigned character sprite.
 */
using UnityEngine;

public class Player : MonoBehaviour {

    public exSprite character;

    void PlaySpriteAnim(string _name)
    {
        character.spanim.Play(_name);
    }
}

/*
 * Describes one slot of an animal: the category and variant that fill it, its texture, a rectangle
 * and two pairs of anchor coordinates. Clone gives a copy whose value fields are independent,
 * while Tex still refers to the same texture object.
 */
using UnityEngine;

public class AnimalPart
{
    public int iCategory;
    public Texture Tex;
    public int iCatIndex;
    public Rect Rectangle;
    public int iAnchorX;
    public int iAnchorY;
    public int iBodyAnchorX;
    public int iBodyAnchorY;
    static public string s_bird2 = "Q2YOJ" ; 

    public AnimalPart Clone()
    {
        return new AnimalPart { 
                                iCategory = this.iCategory,
                                Tex = this.Tex,
                                iCatIndex = this.iCatIndex,
                                Rectangle = this.Rectangle,
                                iAnchorX = this.iAnchorX,
                                iAnchorY = this.iAnchorY,
                                iBodyAnchorX = this.iBodyAnchorX,
                                iBodyAnchorY = this.iBodyAnchorY};
    }
}

/*
 * Integer gender codes; Human reads "gender" and defaults to 0, Female.
 */
using UnityEngine;

public class Gender
{
    public const int Female = 0;
    public const int Male = 1;
    public const int Mix = 2;
}

/*
 * Sets 2D physics collisions between unit layers. It first turns off collision for every pair of
 * layers from ControlBody up to, but not including, Max, including each layer with itself. It then
 * turns collision back on only for the pairs listed per layer. As a result, Space, Buoy and Fish
 * collide with one another, and ControlBody collides with none of them.
 */
using UnityEngine;

public static class UnitIgnoreLayer
{
    public static void ignoreLayer()
    {
        for (int i = UnitLayer.ControlBody; i < UnitLayer.Max; i++)
        {
            for (int j = UnitLayer.ControlBody; j < UnitLayer.Max; j++)
            {
                Physics2D.IgnoreLayerCollision(i, j );
            }
        }


        ignoreLayer(UnitLayer.ControlBody, ControlBody);
        ignoreLayer(UnitLayer.Buoy, Buoy);
        ignoreLayer(UnitLayer.Fish, Fish);
        ignoreLayer(UnitLayer.Space, Space);
    }
    private static void ignoreLayer(int layer, int[] ignoreLayers)
    {
        foreach (int item in ignoreLayers)
        {
            Physics2D.IgnoreLayerCollision(layer, item, false);
        }
    }
    public static int[] ControlBody = new int[]{};
    public static int[] Space = new int[]{UnitLayer.Buoy,UnitLayer.Fish, };
    public static int[] Buoy = new int[]{UnitLayer.Space,UnitLayer.Fish, };
    public static int[] Fish = new int[]{UnitLayer.Space,UnitLayer.Buoy, };
}

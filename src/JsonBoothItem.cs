public class JsonBoothItem
{
    /// <summary>
    /// Same placement fields as BoothItem, without the nested booth and item records.
    /// </summary>
    public int BoothId;
    public int ItemId;
    //for moving the box
    public float location_x;
    public float location_y;
    public float location_z;

    //for moving the rotation
    public float rotation_x;
    public float rotation_y;
    public float rotation_z;

    //for moving the scale
    public float scale_x;
    public float scale_y;
    public float scale_z;
}

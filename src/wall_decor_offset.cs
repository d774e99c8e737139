using UnityEngine;

public class wall_decor_offset : MonoBehaviour
{
    public enum _side{left, right}
    public _side side;
    public float offset = 2.5f;

    // Update is called once per frame
    void Update ()
    {
        if(this.side == _side.left)
        {
            // Sin of the camera yaw times offset, clamped to 0..offset, so
            // left side only shifts forward, e.g. yaw 90 gives 2.5.
            this.transform.localPosition = new Vector3(0.0f, 0.0f, Mathf.Clamp(Mathf.Sin(_S.cam_root.transform.eulerAngles.y * Mathf.Deg2Rad) * this.offset, 0.0f, this.offset));
        }
        else
        {
            // Right side keeps only the negative half, -offset..0, so it shifts the other way when
            // yaw passes 180.
            this.transform.localPosition = new Vector3(0.0f, 0.0f, Mathf.Clamp(Mathf.Sin(_S.cam_root.transform.eulerAngles.y * Mathf.Deg2Rad) * this.offset, -this.offset, 0.0f));
        }
    }
}

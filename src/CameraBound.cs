/*
 * Keeps the camera inside the world area covered by a background sprite.
 */
using UnityEngine;

public class CameraBound : MonoBehaviour
{
    public Sprite background;
    float mapX, mapY;

    void Start()
    {
        if (background)
            init(new Vector2(1, 1));
    }

    void init(Vector2 scale)
    {
        // World size is pixel size times scale divided by pixels per unit; 2048 px at 100 ppu and
        // scale 1 gives 20.48 units.
        mapX = (background.rect.width * scale.x) / background.pixelsPerUnit; //dynamic map width
        mapY = (background.rect.height * scale.y) / background.pixelsPerUnit; //dynamic map height
    }

    public void setBackground(Sprite value, Vector2 scale)
    {
        background = value;
        init(scale);
    }

    //limit camera within the map
    public void Clamp()
    {
        float cameraHeight = Camera.main.orthographicSize;
        float cameraWidth = cameraHeight * Screen.width / Screen.height;

        // With map width 20.48 and orthographic size 5 on a 16:9 screen, the half view width is
        // 8.89, so x stays within ±1.35.
        float minX = cameraWidth - mapX / 2;
        float maxX = mapX / 2 - cameraWidth;

        float minY = cameraHeight - mapY / 2;
        float maxY = mapY / 2 - cameraHeight;


        Vector3 pos = transform.position;
        pos.x = Mathf.Clamp(pos.x, minX, maxX);
        pos.y = Mathf.Clamp(pos.y, minY, maxY);

        transform.position = pos;
    }
}

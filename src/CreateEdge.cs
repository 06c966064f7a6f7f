/*
 * In Awake, builds invisible walls along the screen's bottom, left and right edges, sized from the
 * main camera's view so they sit just outside it. Each wall is a new child GameObject with a
 * BoxCollider2D on layer 12. Its scale gives its size, and colDepth sets its thickness. The camera
 * position is read once, so the walls do not follow later camera moves.
 */
using UnityEngine;

public class CreateEdge : MonoBehaviour
{
    public LayerMask layerGift;
    public float zPosition;
    public float colDepth = 4;

    private Vector2 screenSize;

    private Transform topCollider;
    private Transform bottomCollider;
    private Transform leftCollider;
    private Transform rightCollider;
    Vector3 cameraPos;

	private void Awake()
	{
        bottomCollider = new GameObject().transform;
        rightCollider = new GameObject().transform;
        leftCollider = new GameObject().transform;

        bottomCollider.gameObject.AddComponent<BoxCollider2D>();
        rightCollider.gameObject.AddComponent<BoxCollider2D>();
        leftCollider.gameObject.AddComponent<BoxCollider2D>();

        // The layer is set by index, so the project's layer 12 settings decide what these walls
        // collide with.
        bottomCollider.gameObject.layer = 12;
        rightCollider.gameObject.layer = 12;
        leftCollider.gameObject.layer = 12;
        bottomCollider.parent = transform;
        rightCollider.parent = transform;
        leftCollider.parent = transform;

        cameraPos = Camera.main.transform.position;

        // Half the visible width in world units: the distance between the projected bottom-left
        // and bottom-right screen corners, halved.
        screenSize.x = Vector2.Distance(Camera.main.ScreenToWorldPoint(new Vector2(0, 0)), Camera.main.ScreenToWorldPoint(new Vector2(Screen.width, 0)));
        screenSize.x *= 0.5f;

        screenSize.y = Vector2.Distance(Camera.main.ScreenToWorldPoint(new Vector2(0, 0)), Camera.main.ScreenToWorldPoint(new Vector2(0, Screen.height)));
        screenSize.y *= 0.5f;

        rightCollider.localScale = new Vector3(colDepth, screenSize.y * 2, colDepth);
        // Offset by half the thickness so the inner face lines up with the screen edge; e.g.
        // half-width 5 and colDepth 4 centre the wall at camera x + 7.
        rightCollider.position = new Vector3(cameraPos.x + screenSize.x + rightCollider.localScale.x * 0.5f, cameraPos.y, zPosition);

        leftCollider.localScale = new Vector3(colDepth, screenSize.y * 2, colDepth);
        leftCollider.position = new Vector3(cameraPos.x - screenSize.x - leftCollider.localScale.x * 0.5f, cameraPos.y, zPosition);

        bottomCollider.localScale = new Vector3(screenSize.x * 2, colDepth, colDepth);
        // Same rule vertically: the wall's centre sits colDepth / 2 below the bottom screen edge.
        bottomCollider.position = new Vector3(cameraPos.x, cameraPos.y - screenSize.y - bottomCollider.localScale.y * 0.5f, zPosition);
    }
}

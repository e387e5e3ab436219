/*
 * Shows one cell of a grid-shaped eye texture on the face material. Each frame it scales _EyeTex
 * down to one cell and offsets it to the chosen column and row.
 */
using UnityEngine;

public class BaoFaceFrameController : MonoBehaviour
{
    public int frameCol;

    public int maxFrameCol = 4;

    public int frameRow;

    public int maxFrameRow = 5;

    public MeshRenderer faceMeshRenderer;

    private Material _material;

    private int _eyeTexID;

    private float _frameColStep;
    private float _frameRowStep;

    private Vector2 _eyeTexOffset;

	// Use this for initialization
	void Start ()
    {
        _eyeTexID = Shader.PropertyToID("_EyeTex");
        _material = faceMeshRenderer.material;
	}
	
	// Update is called once per frame
	void Update ()
    {
        _frameColStep = 1f / maxFrameCol;
        _frameRowStep = 1f / maxFrameRow;
        _eyeTexOffset.x = frameCol * _frameColStep;
        // Rows are counted from the top while texture y grows upward, so with 5 rows, row 0 gives
        // (5-0-1)*0.2 = 0.8.
        _eyeTexOffset.y = (maxFrameRow - frameRow - 1) * _frameRowStep;
        _material.SetTextureScale(_eyeTexID, new Vector2(_frameColStep, _frameRowStep));
        _material.SetTextureOffset(_eyeTexID, _eyeTexOffset);
    }
}

/*
 * Makes the camera rig follow the player body smoothly, switches the map to a transparent material
 * while a road blocks the view, and picks a random dark background and fog colour.
 */
using UnityEngine;

public class CameraFl : MonoBehaviour {

    static public CameraFl _instance;
    public float fFlSpeed;
    public ParticleSystem ps;
    Transform transCamera;
	void Awake () {
        _instance = this;
	}

    // Use this for initialization
    void Start () {
      // The actual camera is taken as the rig's first child, so the rig must have at least one
      // child.
      transCamera = transform.GetChild(0);
        ChangeBGAndFogColor();
	}
	
    RaycastHit hit;

    Ray ray = new Ray(Vector3.zero, Vector3.zero);
    bool bShowNomalMat = true;
    void FixedUpdate () {
        // The lerp factor is fFlSpeed times the physics step; with fFlSpeed 5 and a 0.02 s step
        // the rig closes 10% of the remaining gap each update.
        transform.position = Vector3.Lerp(transform.position,RoleBody._instance.transform.position,fFlSpeed*Time.fixedDeltaTime);
   
        // The flag makes the material swap happen only on a change; a hit on a non-road collider
        // keeps whichever material is current.
        if (Physics.Linecast(transCamera.position,RoleBody._instance.transCameraLook.position,out hit))
        {
            if (hit.collider!=null&& hit.collider.tag=="Road")
            {
                if (bShowNomalMat)
                {
                    bShowNomalMat = false;
                    CreateMap._instance.ShowAlphaMat();
                }
            }
        }
        else
        {
            if (!bShowNomalMat)
            {
                bShowNomalMat = true;
                CreateMap._instance.ShowNoamalMat();
            }
        }
        Debug.DrawLine(transCamera.position, RoleBody._instance.transCameraLook.position,
Color.red);
    }

    Color colorBGColor;
    float fS;
    float  fH;
    float fV;
    public void ChangeBGAndFogColor()
    {
    // Random hue with saturation and value fixed at 0.15 gives a dark, muted colour; fog copies it
    // and existing particles are cleared.
    Camera.main.backgroundColor = Color.HSVToRGB(UnityEngine.Random.Range(0f, 1f), 0.15f, 0.15f);
        RenderSettings.fogColor = Camera.main.backgroundColor ;
        ps.Clear();
    }
}

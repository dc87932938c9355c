/*
 * Editor-style tool for authoring the menu camera views of the truck in the scene. The camera rig
 * is made of yaw, pitch and zoom transforms plus a target, and keys or gamepad axes drive them
 * every frame. X opens an OnGUI name dialog that stores the current pose as a new view. C or
 * NextCamera blends to the next stored view. Views are written with LitJson to
 * Resources/<TruckMainSlave name>/views.txt. Load runs half a second after Start. From then on,
 * any change in the view count, including edits in the inspector, rewrites the file.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using LitJson;
using UnityEngine;
using System.IO;

public class MenuCameraTool : MonoBehaviour
{
    /// <summary>
    /// Inspector-editable view whose Convert turns every field into text for the JSON file.
    /// </summary>
    [System.Serializable]
    public class MenuView
    {
        public Vector3 HorizontalRotation;
        public Vector3 VerticalRotation;
        public float Zoom;
        public Vector3 TargetPosition;
        public string ViewName;

        /// <summary>
        /// Zoom is written with the invariant culture, as MenuViewJson.Convert reads it back, so
        /// the file reads the same on any machine.
        /// </summary>
        public MenuViewJson Convert()
        {
            return new MenuViewJson
            {
                HorizontalRotation = HorizontalRotation.MyToString(),
                VerticalRotation = VerticalRotation.MyToString(),
                Zoom = Zoom.ToString(System.Globalization.CultureInfo.InvariantCulture),
                TargetPosition = TargetPosition.MyToString(),
                ViewName = ViewName
            };
        }
    }

    /// <summary>
    /// String-only mirror of MenuView whose field names match the keys Save writes, so JsonMapper
    /// can fill it by name.
    /// </summary>
    public class MenuViewJson
    {
        public string ViewName;
        public string HorizontalRotation;
        public string VerticalRotation;
        public string Zoom;
        public string TargetPosition;

        public MenuView Convert()
        {
            return new MenuView
            {
                HorizontalRotation = HorizontalRotation.MyToVector3(),
                VerticalRotation = VerticalRotation.MyToVector3(),
                Zoom = float.Parse(Zoom, System.Globalization.CultureInfo.InvariantCulture),
                TargetPosition = TargetPosition.MyToVector3(),
                ViewName = ViewName
            };
        }
    }

    /// <summary>
    /// Root object of views.txt: the truck name and the ordered view array.
    /// </summary>
    public class MenuViewsJson
    {
        public string TruckName;
        public MenuViewJson[] MenuViews;
    }

    /// <summary>
    /// Update keeps horizRotation as pure Y rotation, vertRotation as pure X rotation, and moves
    /// zoom only along its local z axis.
    /// </summary>
    public Transform horizRotation;
    public Transform vertRotation;
    public Transform zoom;

    public Transform cam;
    public Transform target;

    public float rotationSpeed;
    public float zoomSpeed;
    /// <summary>
    /// Each frame a blend covers Time.deltaTime * damping of the remaining gap. With 5 at 60 fps
    /// that is about 8%.
    /// </summary>
    public float damping = 5.0f;

    public List<MenuView> views = new List<MenuView>();

    /// <summary>
    /// Changing this in the inspector also starts a blend, because Update compares it with
    /// savedViewIndex, and blends to that view (past the last view it wraps to 0).
    /// </summary>
    [Space(20)]
    public int currentViewIndex = 0;

    int savedViewIndex = 0;

    [Space(20)]
    MenuView newView;

    LineRenderer line;

    bool showSaveDialog = false;

    string viewName = string.Empty;

    /// <summary>
    /// Last view count Update has seen; a mismatch after loading triggers an autosave.
    /// </summary>
    int viewsCount = 0;

    /// <summary>
    /// Holds back the autosave until Load has filled views, so the empty list at startup doesn't
    /// overwrite the file.
    /// </summary>
    bool isLoaded = false;

    // Use this for initialization
    void Start()
    {
        // Load waits 0.5 s; it needs a TruckMainSlave in the scene to build the file path.
        StartCoroutine(Delay());
        line = cam.GetComponent<LineRenderer>();
    }

    IEnumerator Delay()
    {
        yield return new WaitForSeconds(0.5f);

        Load();
    }

    void OnGUI()
    {
        if (showSaveDialog)
        {
            // The dialog is a 200-wide block centred on screen, with the name field on top and the
            // Save button 50 units below it.
            float x = Screen.width / 2f - 100;
            float y = Screen.height / 2f - 100;
            viewName = GUI.TextField(new Rect(x, y, 200, 50), viewName);

            if (GUI.Button(new Rect(x, y + 50, 200, 50), "Save"))
            {
                // Save(true) appends the current pose under the typed name before writing.
                Save(true);
                showSaveDialog = false;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Catches views added or removed in the inspector as well as by Save(true). After
        // Save(true) the count differs, so the next frame writes the same content once more.
        if (viewsCount != views.Count && isLoaded)
        {
            viewsCount = views.Count;
            Save(false);
        }

        // Line from the target to a point 0.2 units below the camera along its up axis.
        line.SetPosition(0, target.position);
        line.SetPosition(1, cam.position + cam.up * -0.2f);

        if (Input.GetKey(KeyCode.A))
        {
            horizRotation.localRotation = Quaternion.Euler(0, horizRotation.localRotation.eulerAngles.y + rotationSpeed, 0);
        }
        else if (Input.GetKey(KeyCode.D))
        {
            horizRotation.localRotation = Quaternion.Euler(0, horizRotation.localRotation.eulerAngles.y - rotationSpeed, 0);
        }
        else
        {
            // Keys take priority. Otherwise the negated right-stick axis turns the yaw by
            // rotationSpeed per frame.
            horizRotation.localRotation = Quaternion.Euler(0, horizRotation.localRotation.eulerAngles.y + -Input.GetAxis("rightstickleftright") * rotationSpeed, 0);
        }

        if (Input.GetKey(KeyCode.W))
        {
            vertRotation.localRotation = Quaternion.Euler(vertRotation.localRotation.eulerAngles.x + rotationSpeed, 0, 0);
        }
        else if (Input.GetKey(KeyCode.S))
        {
            vertRotation.localRotation = Quaternion.Euler(vertRotation.localRotation.eulerAngles.x - rotationSpeed, 0, 0);
        }
        else
        {
            // Only stick pitch is clamped. Unity reports angles in 0..360, so 180..280 snaps to
            // 280 and 80..180 snaps to 80, holding pitch within ±80°; e.g. 275 becomes 280. W and
            // S skip this clamp.
            vertRotation.localEulerAngles = new Vector3(vertRotation.localEulerAngles.x + -Input.GetAxis("rightstickupdown") * rotationSpeed, 0, 0);
            if (vertRotation.localEulerAngles.x < 360 && vertRotation.localEulerAngles.x > 180 && vertRotation.localEulerAngles.x < 280)
            {
                vertRotation.localEulerAngles = new Vector3(280, 0, 0);
            }
            else if (vertRotation.localEulerAngles.x > 0 && vertRotation.localEulerAngles.x < 180 && vertRotation.localEulerAngles.x > 80)
            {
                vertRotation.localEulerAngles = new Vector3(80, 0, 0);
            }
        }

        if (Input.GetKey(KeyCode.Q))
        {
            // The zoom dolly moves only along local z; x and y are reset to 0 each time.
            zoom.localPosition = new Vector3(0f, 0f, zoom.localPosition.z + zoomSpeed);
        }
        else if (Input.GetKey(KeyCode.Z))
        {
            zoom.localPosition = new Vector3(0f, 0f, zoom.localPosition.z - zoomSpeed);
        }
        else
        {
            zoom.localPosition = new Vector3(0f, 0f, zoom.localPosition.z + -Input.GetAxis("Zoom") * zoomSpeed);
        }

        // Horizontal direction from camera to target with y flattened. Normalizing gives length 1,
        // or 0 only when both share x and z; then the else branch puts the target at the camera
        // position.
        Vector3 direction = (target.position - new Vector3(cam.position.x, target.position.y, cam.position.z)).normalized;
        if (direction.magnitude >= 0.5f)
        {
            target.position += direction * zoomSpeed * -Input.GetAxis("Vertical");
        }
        else
        {
            target.position = cam.position + direction * 1.0f;
        }

        Vector3 right = cam.right;
        // The Horizontal axis strafes the target along the camera's right vector. MoveUp and
        // MoveDown shift it vertically, all by zoomSpeed per frame.
        target.position += right * zoomSpeed * Input.GetAxis("Horizontal");

        if (Input.GetButton("MoveUp"))
        {
            target.position = new Vector3(target.position.x, target.position.y + zoomSpeed, target.position.z);
        }
        if (Input.GetButton("MoveDown"))
        {
            target.position = new Vector3(target.position.x, target.position.y - zoomSpeed, target.position.z);
        }

        if (Input.GetKeyDown(KeyCode.X) || Input.GetButtonDown("Save"))
        {
            showSaveDialog = true;
        }

        // With an empty views list there is no view to blend to.
        if (views.Count > 0 && (Input.GetKeyDown(KeyCode.C) || Input.GetButtonDown("NextCamera") || (savedViewIndex != currentViewIndex)))
        {
            if (savedViewIndex == currentViewIndex)
                currentViewIndex++;

            if (currentViewIndex > (views.Count - 1))
            {
                currentViewIndex = 0;
            }

            savedViewIndex = currentViewIndex;

            // Values are copied into a fresh MenuView, so edits to the stored entry during a blend
            // don't move the goal.
            newView = new MenuView();

            newView.HorizontalRotation = views[currentViewIndex].HorizontalRotation;
            newView.VerticalRotation = views[currentViewIndex].VerticalRotation;
            newView.Zoom = views[currentViewIndex].Zoom;
            newView.TargetPosition = views[currentViewIndex].TargetPosition;
        }

        if (newView != null)
        {
            // While blending, this easing overrides the manual input applied earlier in the same
            // frame. Rotations slerp and positions lerp by the same factor.
            horizRotation.localRotation = Quaternion.Slerp(horizRotation.localRotation, Quaternion.Euler(newView.HorizontalRotation), Time.deltaTime * damping);
            vertRotation.localRotation = Quaternion.Slerp(vertRotation.localRotation, Quaternion.Euler(newView.VerticalRotation), Time.deltaTime * damping);
            zoom.localPosition = Vector3.Lerp(zoom.localPosition, new Vector3(0, 0, newView.Zoom), Time.deltaTime * damping);
            target.localPosition = Vector3.Lerp(target.localPosition, newView.TargetPosition, Time.deltaTime * damping);

            // Only the target's distance ends the blend; rotation and zoom may still be short of
            // the view when control returns.
            if (Vector3.Distance(target.localPosition, newView.TargetPosition) < 0.1f)
            {
                newView = null;
            }
        }
    }

    float ClampAngle(float angle, float from, float to)
    {
        if (angle > 180f)
        {
            angle = 360 - angle;
        }

        angle = Mathf.Clamp(angle, from, to);

        if (angle < 180f)
        {
            angle = 360 + angle;
        }

        return angle;
    }

    /// <summary>
    /// Rewrites views.txt from the whole views list. With addNew, the current local Euler angles,
    /// zoom z, target local position and typed name are appended first.
    /// </summary>
    public void Save(bool addNew)
    {
        StringBuilder sb = new StringBuilder();
        JsonWriter jw = new JsonWriter(sb);
        jw.PrettyPrint = true;

        //Save menu cameras
        if (addNew)
        {
            MenuView view = new MenuView
            {
                HorizontalRotation = horizRotation.localRotation.eulerAngles,
                VerticalRotation = vertRotation.localRotation.eulerAngles,
                Zoom = zoom.localPosition.z,
                TargetPosition = target.localPosition,
                ViewName = viewName
            };

            views.Add(view);
        }

        jw.WriteObjectStart();
        jw.WritePropertyName("TruckName");
        // The scene's TruckMainSlave name is both the JSON TruckName and the folder name; with
        // none in the scene this throws.
        jw.Write(GameObject.FindObjectOfType<TruckMainSlave>().name);
        jw.WritePropertyName("MenuViews");
        jw.WriteArrayStart();

        foreach (MenuView view in views)
        {
            MenuViewJson viewJson = view.Convert();
            // Property names must match the MenuViewJson field names for Load's JsonMapper to read
            // them back.
            jw.WriteObjectStart();
            jw.WritePropertyName("ViewName");
            jw.Write(viewJson.ViewName);
            jw.WritePropertyName("HorizontalRotation");
            jw.Write(viewJson.HorizontalRotation);
            jw.WritePropertyName("VerticalRotation");
            jw.Write(viewJson.VerticalRotation);
            jw.WritePropertyName("Zoom");
            jw.Write(viewJson.Zoom);
            jw.WritePropertyName("TargetPosition");
            jw.Write(viewJson.TargetPosition);
            jw.WriteObjectEnd();
        }

        jw.WriteArrayEnd();
        jw.WriteObjectEnd();
        Debug.Log(sb.ToString());

        string path = Application.dataPath + "/Resources/" + GameObject.FindObjectOfType<TruckMainSlave>().name + "/views.txt";
        // The folder is created when missing and the old file deleted, so the file holds exactly
        // the current list.
        if (!Directory.Exists(Path.GetDirectoryName(path)))
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
        }
        if (File.Exists(path))
        {
            File.Delete(path);
        }

        using (StreamWriter sw = new StreamWriter(path, false))
        {
            sw.Write(sb.ToString());
        }
    }

    public void Load()
    {
        // Set before reading, so autosave turns on even when no file exists. viewsCount is synced
        // at the end so the load itself doesn't count as a change.
        isLoaded = true;
        //Load main menu views
        views.Clear();

        string path = Application.dataPath + "/Resources/" + GameObject.FindObjectOfType<TruckMainSlave>().name + "/views.txt";

        // A missing file leaves views empty.
        if (File.Exists(path))
        {
            string result;
            using (StreamReader sr = new StreamReader(path))
            {
                result = sr.ReadToEnd();
            }

            MenuViewsJson json = JsonMapper.ToObject<MenuViewsJson>(result);

            foreach (MenuViewJson viewJson in json.MenuViews)
            {
                MenuView view = viewJson.Convert();

                views.Add(view);
            }
        }

        viewsCount = views.Count;
    }
}

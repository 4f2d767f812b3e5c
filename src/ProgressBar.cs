/*
 * Places race-progress icons on a horizontal UI track, using x-distances between the finish and
 * the local and networked bikes. On the first frame with the local bike, the finish and checkpoint
 * icons are placed once. When the opponent appears, its meshes get replacement materials, and from
 * then on both bike icons move every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProgressBar : MonoBehaviour {

    public Transform finish;
    public Transform checkpoint;
    public Transform checkpoint1;
    private GameObject bike;
    private GameObject bikeadversario;
    private GameObject body;
    private GameObject vincent;
    private float distance;
    private float distancia1;
    private float distancia2;
    private float distancia3;
    private Slider slider;
    public Sprite checkpointSprite;
    public Image BikeImg;
    public Image BikeAdversarioImg;
    public Image CheckpointImg;
    public Image Checkpoint1Img;
    public Image FinishedImg;
    public Material newmaterial;
    public Material newmaterial1;
    bool jata;

    void Start ()
    {
        slider = gameObject.GetComponent<Slider>();
    }

    void Update ()
    {
        if (bike == null)
        {
            bike = GameObject.Find("Me/Body/body trigger");
            // Captured only on the first frame. The finish and checkpoint icons are offset by this
            // fixed value.
            distance = finish.transform.localPosition.x - bike.transform.localPosition.x;
            distancia1 = finish.transform.localPosition.x - bike.transform.localPosition.x;

            // For example, finish world x 200 and a distance of 150 give icon x 200 + 50 - 150 =
            // 100.
            FinishedImg.gameObject.transform.localPosition = new Vector3(finish.transform.position.x + 50 - distance, 0);
            CheckpointImg.gameObject.transform.localPosition = new Vector3(checkpoint.transform.position.x + 50 - distance, 0);
            Checkpoint1Img.gameObject.transform.localPosition = new Vector3(checkpoint1.transform.position.x + 50 - distance, 0);

        }
        if (bikeadversario == null)
        {

            bikeadversario = GameObject.Find("Network Player/Body/body trigger");
            // Returns until the opponent exists, so neither bike icon moves before then.
            if (bikeadversario == null)
                return;

            body = GameObject.Find("Network Player/Body/4");
            body.GetComponent<MeshRenderer>().material = newmaterial;

            vincent = GameObject.Find("Network Player/Vincent Ragdoll/vincent_Casual_Male_Lod_1");
            vincent.GetComponent<SkinnedMeshRenderer>().material = newmaterial1;

            print(distancia2);
            distancia2 = finish.transform.localPosition.x - bikeadversario.transform.localPosition.x;
            
        }

        // Uses world positions, while the first-frame setup used local positions.
        distancia1 = finish.transform.position.x - bike.transform.position.x;
        distancia2 = finish.transform.position.x - bikeadversario.transform.position.x;
        print(distancia2);

        // Icon x is the bike's local x plus 50, minus its remaining world distance to the finish.
        BikeImg.gameObject.transform.localPosition = new Vector3(bike.transform.localPosition.x + 50 - distancia1, 0);
        BikeAdversarioImg.gameObject.transform.localPosition = new Vector3(bikeadversario.transform.localPosition.x + 50 - distancia2, 0);

    }
}

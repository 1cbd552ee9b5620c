using UnityEngine;
using DG.Tweening;

public class LoadingIcon : MonoBehaviour {
    private RectTransform transform;

	// Start is called before the first frame update
	void Start() {
        // Cast throws unless this object has a RectTransform, as UI objects do.
        transform = (RectTransform)  this.gameObject.transform;
	}

	// Update is called once per frame
	void Update() {
        transform.DOPunchRotation(new Vector3(0, 0, -2.5f), 1, 10, 1);
	}
}

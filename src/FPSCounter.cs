using UnityEngine;

public class FPSCounter : MonoBehaviour {

    public bool m_ShowCounter = false;

    float counter = 0.0f;

    // Start is called once after the MonoBehaviour is created
    void Start() {
		
    }

    void Update() {


        // Subtracting whole seconds keeps counter in [0, 1) and carries leftover time over.
        counter += Time.deltaTime;
        if (counter >= 1.0f) {
            counter -= 1.0f;
		}

    }
}

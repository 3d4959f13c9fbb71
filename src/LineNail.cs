/*
 * Builds a horizontal row of nails under this object on Awake, each a new child rotated 45 degrees
 * about z with a UITexture, a BoxCollider and a NailHandler that receives the on and off
 * materials.
 */
using UnityEngine;


[System.Reflection.ObfuscationAttribute(Exclude = true)]
public class LineNail : MonoBehaviour
{
    [SerializeField]
    public Material m_NailOn;
    [SerializeField]
    public Material m_NailOff;


    [SerializeField]
    private float m_Offset = 64.0f;
    [SerializeField]
    private float m_Count = 10.0f;

    void Awake()
    {
        Create();
    }


    private void Create()
    {
        // Destroys the NailHandler components found on this object and its children, not their
        // GameObjects.
        NailHandler[] nails = this.transform.GetComponentsInChildren<NailHandler>();
        for (int i = nails.Length - 1; i >= 0; --i)
        {
            Destroy(nails[i]);
        }

        Vector3 pos = new Vector3(-(m_Offset * m_Count) / 4.0f, 0.0f, 0.0f);

        for (int i = 0; i < m_Count; i++)
        {
            GameObject newNail = new GameObject(this.gameObject.name + "_nail_" + i);
            newNail.transform.parent = this.transform;
            newNail.transform.localScale = Vector3.one;
            newNail.transform.Rotate(0, 0, 45.0f);


            // The final localPosition.x is 2*pos.x + i*m_Offset: offset 64 and count 10 give pos.x
            // -160, so nail 0 lands at -320 and nail 9 at 256.
            float x = pos.x + i * m_Offset;      
            newNail.transform.localPosition = pos + new Vector3(x,0.0f,0.0f);

			newNail.AddComponent<UITexture>();
            BoxCollider box = newNail.AddComponent<BoxCollider>();
            NailHandler nail = newNail.AddComponent<NailHandler>();

            nail.m_NailOn = m_NailOn;
            nail.m_NailOff = m_NailOff;
        }
    }

}

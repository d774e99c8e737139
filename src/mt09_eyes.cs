/*
 * Keeps its first child hidden while it has a parent. Once unparented it shows the child, moves at
 * five times a random velocity whose sideways sign comes from side, and rolls with its x position.
 * After 0.5 to 1.5 seconds it adds a bang 2 units ahead and destroys itself.
 */
using UnityEngine;

public class mt09_eyes : MonoBehaviour
    {
    Vector3 velos = new Vector3(5,0,0);
    float life = 1;
    public float side = 1;

    // Use this for initialization
    void Start()
        {
        life = Random.Range(0.5f,1.5f);
        velos = new Vector3(Random.Range(3f,5f),0.5f,side * 0.5f);
        transform.GetChild(0).gameObject.active = false;
        }
    
    // Update is called once per frame
    void Update()
        {
        if (!transform.parent)
            {
            transform.GetChild(0).gameObject.active = true;
            transform.position += velos * Time.deltaTime * 5;
            transform.eulerAngles = new Vector3(0,90,transform.position.x*30);
            life -= Time.deltaTime;
            if(life<0)
                {
                _S.POOL.add_bang(transform.position + new Vector3(2,0,0),true,false);
                Destroy(this.gameObject);
                }
            }

        }
    }

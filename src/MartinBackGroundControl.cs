/*
 * Keeps this background character turned toward grusha, with the look target held at its own
 * height so it only turns around the vertical axis, and sets the Animator bool "rast" while grusha
 * is closer than 2.5 units.
 */
using UnityEngine;
public class MartinBackGroundControl : MonoBehaviour
{
	private Animator anim;
	public Transform grusha;
	private Transform my;
	protected void Start()
	{
		this.anim = base.GetComponent<Animator>();
		this.my = base.transform;
	}
	protected void Update()
	{
		this.my.LookAt(new Vector3(this.grusha.position.x, this.my.position.y, this.grusha.position.z));
		if (Vector3.Distance(this.my.position, this.grusha.position) < 2.5f)
		{
			this.anim.SetBool("rast", true);
		}
		else
		{
			this.anim.SetBool("rast", false);
		}
	}
}

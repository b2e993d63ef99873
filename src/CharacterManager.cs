/*
 * At Start, spawns one randomly chosen character prefab under the child named Holder and keeps its
 * Animator, which giveMoney and stopGiveMoney drive by trigger.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CharacterManager : MonoBehaviour
{
	public List<GameObject> characters;
	public GameObject charInstance;
	public Animator Anim;
	System.Random randomObject = new System.Random();
	// Start is called before the first frame update
	void Start()
	{
		
		// Next excludes Count, so any index in the list can be picked; the list needs at least one
		// entry.
		int randomNumber = randomObject.Next(0, characters.Count);
		var charObject = characters[randomNumber];
		var holder= transform.Find("Holder");
		charInstance = Instantiate(charObject, holder);
		Anim = charInstance.GetComponentInChildren<Animator>();

	}
	public void giveMoney()
	{
		Anim.SetTrigger("GiveMoney");
	}
    public void stopGiveMoney()
    {
        Anim.SetTrigger("StopGivingMoney");
    }
    // Update is called once per frame
    void Update()
	{

	}
}

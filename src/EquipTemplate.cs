/*
 * A subclass of ItemTemplate that adds no behaviour; its Unity callbacks are empty.
 */
using UnityEngine;

public class EquipTemplate : ItemTemplate {

	void Start()
	{

	}

	void Update()
	{

	}



}

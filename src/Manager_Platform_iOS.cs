/*
 * Empty iOS platform manager; every member comes from Manager_Platform unchanged.
 */
using UnityEngine;


public class Manager_Platform_iOS : Manager_Platform
{
}

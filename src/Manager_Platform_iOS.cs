using UnityEngine;

using Facebook;

public class Manager_Platform_iOS : Manager_Platform
{
}

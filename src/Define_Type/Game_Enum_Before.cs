using UnityEngine;

namespace Define_Type
{
}

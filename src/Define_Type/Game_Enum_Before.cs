using UnityEngine;
using Network_Define;
using Data_Main;
using Utility;

namespace Define_Type
{
}

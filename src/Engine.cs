/*
 * Equipment subclass with empty Start and Update methods, so it adds no behaviour of its own.
 */
namespace TELRATO
{
    using UnityEngine;

    public class Engine : Equipment
    {
        void Start()
        {
        }

        void Update()
        {
        }
    }
}

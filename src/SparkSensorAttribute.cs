/*
 * Marks classes that the sensor expert attaches as sensors on its blackboard.
 */
using System;

namespace RalveZa {

    public class SparkSensorAttribute : Attribute {}
}

/*
 * Two small value types: JobInfo pairs a salary with a Job and a company name, and JobInstance
 * pairs a salary with a Transform.
 */
using UnityEngine;

namespace MyLife
{
    public struct JobInfo
    {
        public int Salary;
        public Job Job;
        public string Company;

        public JobInfo(int salary, Job job, string company)
        {
            this.Salary = salary;
            this.Job = job;
            this.Company = company;
        }
    }

    public struct JobInstance
    {
        public int Salary;
        public Transform Transform;

        public JobInstance(int salary, Transform transform)
        {
            this.Salary = salary;
            Transform = transform;
        }
    }
}

CREATE TABLE IF NOT EXISTS Uniform (
    UniformId INT AUTO_INCREMENT PRIMARY KEY,
    UniformTypeId INT NOT NULL,
    Gender VARCHAR(20) NOT NULL,
    UniformSize VARCHAR(50) NULL,
    UniformColor VARCHAR(50) NULL,
    UserId INT NULL
);
